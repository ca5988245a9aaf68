/*
 * Distance macro action between two points, each chosen by its own ProvidedPointType, with
 * Distance, identifiers and reversal inherited.
 */
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Providers;
using GalriVo.Core.Attributes;
using GalriVo.Base.Macros;
using GalriVo.Geometry.Curves;
using GalriVo.Base.Editables;

namespace GalriVo.Geometry.Constraints
{
    public interface IPointOnPointConstraintMacroAction : IDistanceConstraintMacroAction
    {
        ProvidedPointType SourcePointType { get; set; }

        ProvidedPointType DestinationPointType { get; set; }
    }
}
