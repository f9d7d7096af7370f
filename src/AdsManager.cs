/*
 * Drives the Appodeal ad SDK. Awake initialises interstitials, rewarded videos and banners, and
 * registers this component for rewarded and interstitial callbacks. The top banner waits in a
 * coroutine until the SDK can show it, and is re-evaluated whenever BannerEnabled changes.
 * Interstitials pass a cooldown and a loading panel. Rewarded videos get a tag before showing, and
 * the tag picks which static event fires when the video finishes. A completed purchase suppresses
 * banners and interstitials.
 */
using System.Collections;
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class AdsManager : MonoBehaviour, IRewardedVideoAdListener, IInterstitialAdListener
{
	public static AdsManager Instance;

	public bool BannerEnabled;

	/// <summary>
	/// Seconds of Time.time that must pass after LastInterstitial. LastInterstitial starts at 0, so
	/// with the default value no interstitial shows in the first 120 seconds.
	/// </summary>
	public float InterstitialInterval = 120;
	private float LastInterstitial;

	public const string UPGRADE = "upgrade";
	public const string DOUBLEOFFLINE = "doubleoffline";

	/// <summary>
	/// Tag of the rewarded video in progress. It is set just before Appodeal.show and read in
	/// onRewardedVideoFinished, and it is not cleared afterwards.
	/// </summary>
	string reward = string.Empty;

	public delegate void UpgradeFinished ();
	public static event UpgradeFinished OnUpgradeFinished;

	public delegate void DoubleOfflineFinished ();
	public static event DoubleOfflineFinished OnDoubleOfflineFinished;

	private void Awake()
	{
		Instance = this;

		string Key = "YOUR_APPODEAL_APP_KEY";
		Appodeal.disableLocationPermissionCheck();
		Appodeal.setRewardedVideoCallbacks(this);
		Appodeal.setInterstitialCallbacks(this);
		Appodeal.setTabletBanners(true);

		Appodeal.disableNetwork("startapp");
		Appodeal.disableNetwork("inmobi");

		Appodeal.initialize (Key, Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO | Appodeal.BANNER);

		StartCoroutine(StartBanner());
		StartCoroutine(CheckBannerEnabled());

		// Any completed purchase hides the banner at once, and ShouldShowBanner keeps it hidden
		// because IapDone is then true.
		Purchaser.OnIAPDone += (string ProductName) =>
		{
			HideBanner();
		};
	}

	private void OnApplicationFocus(bool hasFocus)
	{
		if (hasFocus)
		{
			Appodeal.onResume();
		}
	}

	public bool ShouldShowBanner
	{
		get
		{
			return BannerEnabled && !Purchaser.Instance.IapDone;
		}
	}

	public bool CanShowInterstitial()
	{
		if (Purchaser.Instance.IapDone)
			return false;

		// With LastInterstitial 30 and interval 120, every call before Time.time 150 returns
		// false.
		if (LastInterstitial + InterstitialInterval > Time.time)
			return false;

		return Appodeal.isLoaded(Appodeal.INTERSTITIAL);
	}

	public void ShowInterstitial()
	{
		if (CanShowInterstitial())
		{
			LoadingPanel.Instance.ShowLoading("W8 M8");
			// The delay lets the loading panel draw first; the second check covers state changing
			// in those 0.3 seconds and takes the panel down again when no ad follows.
			Invoke("Interstitial", 0.3f);
		}
	}

	void Interstitial()
	{
		if (CanShowInterstitial())
		{
			Appodeal.show(Appodeal.INTERSTITIAL);
		}
		else
			LoadingPanel.Instance.HideLoading();
	}

	IEnumerator StartBanner()
	{
		// Polls every frame until the top banner can be shown, so it never shows before the SDK
		// is ready.
		while (!Appodeal.canShow(Appodeal.BANNER_TOP))
		{
			yield return null;
		}

		ShowBanner();
	}

	/// <summary>
	/// Checks BannerEnabled every half second. On a change it reruns StartBanner, which ends in
	/// ShowBanner and so shows or hides the banner per ShouldShowBanner. It then asks any MainGui
	/// or GuiManager in the scene to set up the avatar again.
	/// </summary>
	IEnumerator CheckBannerEnabled()
	{
		bool LastBannerEnabled = BannerEnabled;
		WaitForSeconds wait = new WaitForSeconds (0.5f);
		while (true)
		{
			yield return wait;

			if (LastBannerEnabled != BannerEnabled)
			{
				LastBannerEnabled = BannerEnabled;

				StartCoroutine(StartBanner());

				//независимый костыль
				if (FindObjectOfType<MainGui>() != null)
					FindObjectOfType<MainGui>().SetupAvatar();

				if (FindObjectOfType<GuiManager>() != null)
					FindObjectOfType<GuiManager>().SetupAvatar();
			}
		}
	}

	public void ShowBanner()
	{
		if (!ShouldShowBanner)
		{
			HideBanner();
		}
		else
			Appodeal.show(Appodeal.BANNER_TOP);
	}


	public void HideBanner()
	{
		Appodeal.hide(Appodeal.BANNER_TOP);
	}

	public bool CanShowRewarded()
	{
		return Appodeal.canShow(Appodeal.REWARDED_VIDEO);
	}

	/// <summary>
	/// When no rewarded video can show, this returns false and leaves the tag unchanged.
	/// </summary>
	public bool ShowUpgradeAd()
	{
		if (!Appodeal.canShow(Appodeal.REWARDED_VIDEO))
		{
			return false;
		}

		reward = UPGRADE;
		Appodeal.show(Appodeal.REWARDED_VIDEO);

		return true;
	}

	public bool ShowDoubleOfflineAd()
	{
		if (!Appodeal.canShow(Appodeal.REWARDED_VIDEO))
		{
			return false;
		}

		reward = DOUBLEOFFLINE;
		Appodeal.show(Appodeal.REWARDED_VIDEO);

		return true;
	}

	#region IRewardedVideoAdListener implementation

	public void onRewardedVideoLoaded()
	{
		print("Video loaded");
	}

	public void onRewardedVideoFailedToLoad()
	{
		print("Video failed");
	}

	/// <summary>
	/// Game time is frozen while a rewarded video is on screen, and it is set back to 1 on close
	/// whether or not the video finished.
	/// </summary>
	public void onRewardedVideoShown()
	{
		Time.timeScale = 0;
	}

	public void onRewardedVideoClosed(bool finished)
	{
		Time.timeScale = 1;
	}

	public void onRewardedVideoFinished(int amount, string name)
	{
		print("Reward: " + amount + " " + name);

		// Moves the cooldown start 60 seconds ahead, so with a 120-second interval no interstitial
		// shows until 180 seconds after the reward.
		LastInterstitial = Time.time + 60;

		//call the needed callback
		switch (reward)
		{
			case UPGRADE:
				if (OnUpgradeFinished != null)
					OnUpgradeFinished.Invoke();
				break;

			case DOUBLEOFFLINE:
				if (OnDoubleOfflineFinished != null)
					OnDoubleOfflineFinished.Invoke();
				break;
		}
	}

	#endregion


	#region IInterstitialAdListener implementation

	public void onInterstitialLoaded(bool isPrecache)
	{
		print("Interstitial loaded");
	}

	public void onInterstitialFailedToLoad()
	{
		print("Interstitial failed");
	}

	/// <summary>
	/// The cooldown restarts when an interstitial is actually shown, not when it was requested.
	/// Shown, closed and clicked all take down the loading panel.
	/// </summary>
	public void onInterstitialShown()
	{
		LoadingPanel.Instance.HideLoading();
		LastInterstitial = Time.time;
	}

	public void onInterstitialClosed()
	{
		LoadingPanel.Instance.HideLoading();
	}

	public void onInterstitialClicked()
	{
		LoadingPanel.Instance.HideLoading();
	}

	#endregion
}
