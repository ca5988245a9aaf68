/*
 * Distance macro action with a ProvidedPlaneType on the source side and a ProvidedPointType on the
 * destination side; Distance comes from the parent contract.
 */
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Curves;
using GalriVo.Core.Attributes;
using GalriVo.Base.Macros;
using GalriVo.Base.Editables;



namespace GalriVo.Geometry.Constraints
{
    public interface IPlaneOnPointConstraintMacroAction : IDistanceConstraintMacroAction
    {
        ProvidedPlaneType SourcePlaneType { get; set; }

        ProvidedPointType DestinationPointType { get; set; }
    }
}
