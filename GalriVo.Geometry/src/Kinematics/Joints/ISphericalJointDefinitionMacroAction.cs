/*
 * Macro action for a spherical pair joint, storing a referenced center and Z direction, a
 * HasLimits flag and a minimum and maximum angle for each of the X, Y and Z axes, six bounds in
 * all.
 */
using GalriVo.Base;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Geometry.Macros;
using System;

namespace GalriVo.Geometry.Kinematics.Joints
{
    public interface ISphericalJointDefinitionMacroAction : IPairJointDefinitionMacroAction
    {
        IReferenceableIdentifier CenterIdentifier { get; set; }
        Boolean HasLimits { get; set; }
        IReferenceableIdentifier DirectionZIdentifier { get; set; }
        Double MinimumAngleX { get; set; }
        Double MaximumAngleX { get; set; }
        Double MinimumAngleY { get; set; }
        Double MaximumAngleY { get; set; }
        Double MinimumAngleZ { get; set; }
        Double MaximumAngleZ { get; set; }
    }
}
