namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Resolution mode either per segment or per line.
    /// </summary>
    public enum ResolutionMode
    {
        /// <summary>
        /// None is the zero value, which is what an unset field holds.
        /// </summary>
        None,
        PerSegment,
        PerLine
    }
}
