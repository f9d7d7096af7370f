// Stand-in for the Appodeal ads SDK: the API forwards to the client that the game's
// AppodealAdsClientFactory makes; the Android client is a stand-in ad service. After initialize
// every ad type is loaded; the banner (BANNER, BANNER_TOP, BANNER_BOTTOM) is one banner in two
// places; an interstitial is shown and closed at once, a rewarded video shown, finished and closed.
using UnityEngine;

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed(bool finished);
    }

    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded(bool isPrecache);
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
    }

    public interface IAppodealAdsClient
    {
        void initialize(string appKey, int adTypes);
        bool isLoaded(int adType);
        bool canShow(int adType);
        bool show(int adType);
        void hide(int adType);
        void onResume();
        void disableNetwork(string network);
        void disableLocationPermissionCheck();
        void setTabletBanners(bool value);
        void setRewardedVideoCallbacks(IRewardedVideoAdListener listener);
        void setInterstitialCallbacks(IInterstitialAdListener listener);
    }
}

namespace AppodealAds.Unity.Android
{
    using AppodealAds.Unity.Api;
    using AppodealAds.Unity.Common;

    public class AndroidAppodealClient : IAppodealAdsClient
    {
        int loaded;
        bool bannerShown;
        IRewardedVideoAdListener rewarded;
        IInterstitialAdListener interstitial;

        public void initialize(string appKey, int adTypes)
        {
            // Every requested type counts as loaded at once, and the loaded callbacks fire within
            // this call. The real SDK loads ads over the network and reports them later.
            loaded = adTypes;
            if ((adTypes & Appodeal.INTERSTITIAL) != 0) interstitial?.onInterstitialLoaded(false);
            if ((adTypes & Appodeal.REWARDED_VIDEO) != 0) rewarded?.onRewardedVideoLoaded();
        }

        static int Type(int adType) { return (adType & (Appodeal.BANNER | Appodeal.BANNER_BOTTOM | Appodeal.BANNER_TOP)) != 0 ? Appodeal.BANNER : adType; }

        public bool isLoaded(int adType) { return (loaded & Type(adType)) != 0; }

        public bool canShow(int adType) { return isLoaded(adType); }

        public bool show(int adType)
        {
            if (!canShow(adType)) return false;
            if (Type(adType) == Appodeal.BANNER)
            {
                bannerShown = true;
                Debug.Log(adType == Appodeal.BANNER_BOTTOM ? "Ad: banner shown at the bottom" : "Ad: banner shown at the top");
            }
            else if (adType == Appodeal.INTERSTITIAL)
            {
                Debug.Log("Ad: interstitial shown");
                // These interstitial callbacks, like the rewarded ones below, run one after
                // another inside show. The real SDK calls them later, when the ad appears and when
                // the user closes it.
                interstitial?.onInterstitialShown();
                interstitial?.onInterstitialClosed();
            }
            else if (adType == Appodeal.REWARDED_VIDEO)
            {
                Debug.Log("Ad: rewarded video shown");
                rewarded?.onRewardedVideoShown();
                rewarded?.onRewardedVideoFinished(1, "reward");
                rewarded?.onRewardedVideoClosed(true);
            }
            return true;
        }

        public void hide(int adType)
        {
            if (Type(adType) != Appodeal.BANNER || !bannerShown) return;
            bannerShown = false;
            Debug.Log("Ad: banner hidden");
        }

        /// <summary>
        /// These four do nothing in this stub, while the real SDK acts on them; for example,
        /// disableNetwork stops that ad network from being used.
        /// </summary>
        public void onResume() { }
        public void disableNetwork(string network) { }
        public void disableLocationPermissionCheck() { }
        public void setTabletBanners(bool value) { }
        public void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { rewarded = listener; }
        public void setInterstitialCallbacks(IInterstitialAdListener listener) { interstitial = listener; }
    }
}

namespace AppodealAds.Unity.Api
{
    using AppodealAds.Unity.Common;

    public static class Appodeal
    {
        public const int INTERSTITIAL = 3;
        public const int BANNER = 4;
        public const int BANNER_BOTTOM = 8;
        public const int BANNER_TOP = 16;
        public const int REWARDED_VIDEO = 128;

        static IAppodealAdsClient client;

        static IAppodealAdsClient Client { get { return client ?? (client = AppodealAdsClientFactory.GetAppodealAdsClient()); } }

        public static void initialize(string appKey, int adTypes) { Client.initialize(appKey, adTypes); }
        public static bool isLoaded(int adType) { return Client.isLoaded(adType); }
        public static bool canShow(int adType) { return Client.canShow(adType); }
        public static bool show(int adType) { return Client.show(adType); }
        public static void hide(int adType) { Client.hide(adType); }
        public static void onResume() { Client.onResume(); }
        public static void disableNetwork(string network) { Client.disableNetwork(network); }
        public static void disableLocationPermissionCheck() { Client.disableLocationPermissionCheck(); }
        public static void setTabletBanners(bool value) { Client.setTabletBanners(value); }
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { Client.setRewardedVideoCallbacks(listener); }
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { Client.setInterstitialCallbacks(listener); }
    }
}
