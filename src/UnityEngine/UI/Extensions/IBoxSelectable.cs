namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Interface IBoxSelectable.<para/>
    /// => selected and preSelected are public in "BoxSelectable.cs". <para/>
    /// /// </summary>
    public interface IBoxSelectable
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="UnityEngine.UI.Extensions.IBoxSelectable"/> is selected.
        /// </summary>
        /// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
        bool selected { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="UnityEngine.UI.Extensions.IBoxSelectable"/> is preSelected.
        /// </summary>
        /// <value><c>true</c> if preSelected; otherwise, <c>false</c>.</value>
        bool preSelected { get; set; }
        /// <summary>
        /// Transform of the instance.
        /// </summary>
        Transform transform { get; }
    }
}
