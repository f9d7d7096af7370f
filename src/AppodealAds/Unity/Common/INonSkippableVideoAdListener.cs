namespace AppodealAds.Unity.Common
{
    /// <summary>
    /// Interface that should be inherited to respond to events related to the NonSkippableVideo ad object.
    /// </summary>
    public interface INonSkippableVideoAdListener
    {

        /// <summary>
        /// Call this method when the NonSkippableVideo is loaded.
        /// </summary>
        void onNonSkippableVideoLoaded();


        /// <summary>
        /// Call this method when the NonSkippableVideo failed to load.
        /// </summary>
        void onNonSkippableVideoFailedToLoad();

        /// <summary>
        /// Call this method when the NonSkippableVideo is shown.
        /// </summary>
        void onNonSkippableVideoShown();


        /// <summary>
        /// Call this method when the NonSkippableVideo is reward user.
        /// </summary>
        void onNonSkippableVideoFinished();


        /// <summary>
        /// Call this method when the NonSkippableVideo is closed.
        /// </summary>
        void onNonSkippableVideoClosed(bool finished);
    }
}
