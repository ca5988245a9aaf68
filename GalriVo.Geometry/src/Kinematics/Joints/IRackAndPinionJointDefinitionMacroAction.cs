/*
 * Link-joint definition macro action for rack and pinion, storing one angle and one distance as
 * doubles.
 */
using GalriVo.Base;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Geometry.Macros;

namespace GalriVo.Geometry.Kinematics.Joints
{
    public interface IRackAndPinionJointDefinitionMacroAction : ILinkJointDefinitionMacroAction
    {
        double Angle { get; set; }
        double Distance { get; set; }
    }
}
