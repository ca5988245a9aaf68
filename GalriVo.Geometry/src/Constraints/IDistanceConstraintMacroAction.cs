/*
 * Extends the pair-constraint macro action with one read-write double, Distance, which the point,
 * plane and axis distance actions inherit.
 */
using GalriVo.Core.Attributes;
using GalriVo.Base.Macros;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Providers;


namespace GalriVo.Geometry.Constraints
{
    public interface IDistanceConstraintMacroAction : IPairConstraintMacroAction
    {
        double Distance { get; set; }
    }
}
