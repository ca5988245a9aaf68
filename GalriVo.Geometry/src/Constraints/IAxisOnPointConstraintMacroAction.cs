using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Constraints
{
    /// <summary>
    /// A constraint macroaction that describes an axis to point constraint.
    /// </summary>
    public interface IAxisOnPointConstraintMacroAction : IDistanceConstraintMacroAction
    {
        /// <summary>
        /// The axis perspective.
        /// </summary>
        ProvidedAxisType SourceAxisType { get; set; }

        /// <summary>
        /// The point perspective.
        /// </summary>
        ProvidedPointType DestinationPointType { get; set; }
    }
}
