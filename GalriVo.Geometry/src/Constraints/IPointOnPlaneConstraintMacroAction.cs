/*
 * Distance macro action pairing a source ProvidedPointType with a destination ProvidedPlaneType,
 * the point-first counterpart of the plane-on-point action, whose two type properties sit on
 * opposite sides.
 */
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Curves;
using GalriVo.Core.Attributes;
using GalriVo.Base.Macros;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;

namespace GalriVo.Geometry.Constraints
{
    public interface IPointOnPlaneConstraintMacroAction : IDistanceConstraintMacroAction
    {
        ProvidedPointType SourcePointType { get; set; }

        ProvidedPlaneType DestinationPlaneType { get; set; }
    }
}
