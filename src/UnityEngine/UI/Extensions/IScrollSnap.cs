namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Interface IScrollSnap.
    /// </summary>
    internal interface IScrollSnap
    {
        /// <summary>
        /// Changes the page.
        /// </summary>
        /// <param name="page">Page.</param>
        void ChangePage(int page);
        /// <summary>
        /// Sets the lerp.
        /// </summary>
        /// <param name="value">If set to <c>true</c> value.</param>
        void SetLerp(bool value);
        /// <summary>
        /// Currents the page.
        /// </summary>
        /// <returns>The page.</returns>
        int CurrentPage();
        /// <summary>
        /// Raises the on page change to current page.
        /// </summary>
        void StartScreenChange();
    }
}
