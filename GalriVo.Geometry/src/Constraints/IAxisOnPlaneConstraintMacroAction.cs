using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Constraints
{
    /// <summary>
    /// A constraint macroaction that describes an axis to plane constraint.
    /// </summary>
    public interface IAxisOnPlaneConstraintMacroAction : IDistanceConstraintMacroAction
    {
        /// <summary>
        /// The axis perspective.
        /// </summary>
        ProvidedAxisType SourceAxisType { get; set; }

        /// <summary>
        /// The plane perspective.
        /// </summary>
        ProvidedPlaneType DestinationPlaneType { get; set; }
    }
}
