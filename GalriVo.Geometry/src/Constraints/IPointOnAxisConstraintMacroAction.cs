/*
 * Distance macro action pairing a source ProvidedPointType with a destination ProvidedAxisType;
 * identifiers, reversal and distance come from the inherited pair and distance contracts.
 */
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Commands;
using GalriVo.Base.Macros;
using GalriVo.Core.Attributes;
using GalriVo.Base.Editables;


namespace GalriVo.Geometry.Constraints
{
    public interface IPointOnAxisConstraintMacroAction : IDistanceConstraintMacroAction
    {
        ProvidedPointType SourcePointType { get; set; }

        ProvidedAxisType DestinationAxisType { get; set; }
    }
}
