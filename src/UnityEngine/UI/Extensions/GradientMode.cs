namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Gradient mode.
    /// </summary>
    public enum GradientMode
    {
        /// <summary>
        /// Global is the zero value and therefore the default for unset fields.
        /// </summary>
        Global,
        Local
    }
}
