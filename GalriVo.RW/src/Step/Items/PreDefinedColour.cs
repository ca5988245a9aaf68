
namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Предопределенные элементы, которые должны обеспечивать интерпретацию в точечных приложениях.
    /// </summary>
    public abstract class PreDefinedColour : PreDefinedItem, IColour
    {
        /// <summary>
        /// Callers should check this before reading the RGB components.
        /// </summary>
        public abstract bool HasColourValue();

        /// <summary>
        /// Subclasses return components in the 0..1 range, as DraughtingPreDefinedColour does.
        /// </summary>
        public abstract double GetRed();

        public abstract double GetGreen();

        public abstract double GetBlue();
    }
}
