/*
 * Distance macro action between two planes, each selected by its own ProvidedPlaneType on the
 * source and destination sides.
 */
using GalriVo.Geometry.Providers;
using GalriVo.Core.Attributes;
using GalriVo.Base.Macros;
using GalriVo.Base.Editables;


namespace GalriVo.Geometry.Constraints
{
    public interface IPlaneOnPlaneConstraintMacroAction : IDistanceConstraintMacroAction
    {
        ProvidedPlaneType SourcePlaneType { get; set; }
        ProvidedPlaneType DestinationPlaneType { get; set; }
    }
}
