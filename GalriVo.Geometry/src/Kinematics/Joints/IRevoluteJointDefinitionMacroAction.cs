/*
 * Macro action holding a revolute pair joint's settings: a referenced axis, a HasLimits flag
 * stored beside a minimum and maximum angle as Double, and a UseMotor switch.
 */
using GalriVo.Base;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.Parameters;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Geometry.Macros;
using System;

namespace GalriVo.Geometry.Kinematics.Joints
{
    public interface IRevoluteJointDefinitionMacroAction : IPairJointDefinitionMacroAction
    {
        IReferenceableIdentifier AxisIdentifier { get; set; }
        Boolean HasLimits { get; set; }
        Double MinimumAngle { get; set; }
        Double MaximumAngle { get; set; }
        Boolean UseMotor { get; set; }
    }
}
