
namespace GalriVo.Base.Geometry
{
    /// <summary>
    /// Represents a serializable item that has GalriVoColor. 
    /// </summary>
    public interface IColorable
    {
        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        Color Color { get; set; }

        /// <summary>
        /// Sets the color and manages the UndoRedo.
        /// </summary>
        /// <param name="inValue">The new color.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> the UndoRedo will be managed.</param>
        void SetColor(Color inValue, bool inManageUndoRedo);

        /// <summary>
        /// Sets the color 
        /// </summary>
        /// <param name="inValue">The new color.</param>
        void SetColorRaw(Color inValue);

        /// <summary>
        /// Gets if color can be set (dependend of materials etc.).
        /// </summary>
        bool CanChangeColor { get; }
    }
}
