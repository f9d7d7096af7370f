namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Navigation mode either automatic or manual
    /// </summary>
    public enum NavigationMode
    {
        /// <summary>
        /// Auto is the zero value, so it applies when the mode is unset.
        /// </summary>
        Auto, /// include auto paging and contious scrolling.
        Manual /// Only manual dragging and paging
    }
}
