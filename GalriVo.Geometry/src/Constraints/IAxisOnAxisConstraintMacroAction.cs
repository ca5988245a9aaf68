using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Constraints
{
    /// <summary>
    /// A constraint macroaction that describes an axis on axis constraint.
    /// </summary>
    public interface IAxisOnAxisConstraintMacroAction : IDistanceConstraintMacroAction
    {
        /// <summary>
        /// The first axis perspective.
        /// </summary>
        ProvidedAxisType SourceAxisType { get; set; }

        /// <summary>
        /// The second axis perspective.
        /// </summary>
        ProvidedAxisType DestinationAxisType { get; set; }
    }
}
