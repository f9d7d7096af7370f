
namespace AppodealAds.Unity.Common
{
    /// <summary>
    /// Interface that should be inherited to respond to events related to the Banner ad object.
    /// </summary>
    public interface IBannerAdListener
    {
        /// <summary>
        /// Call this method when the banner view is loaded.
        /// </summary>
        void onBannerLoaded(bool isPrecache);

        /// <summary>
        /// Call this method when the banner is failed.
        /// </summary>
        void onBannerFailedToLoad();

        /// <summary>
        /// Call this method when the banner view is shown.
        /// </summary>
        void onBannerShown();

        /// <summary>
        /// Call this method when the banner view is clicked.
        /// </summary>
        void onBannerClicked();
    }
}
