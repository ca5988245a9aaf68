using GalriVo.Base;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Editables.Formatters;
using GalriVo.Base.Editables.Validators;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.Parameters;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.UI.ViewModels.Kinematics.Joints;
using GalriVo.Geometry.UI.Views.Kinematics.Joints;
using System;

namespace GalriVo.Geometry.Kinematics.Joints
{
    /// <summary>
    /// Recorded settings for a sliding joint; replaying the action rebuilds the joint along the
    /// referenced direction.
    /// </summary>
    public interface IPrismaticJointDefinitionMacroAction : IPairJointDefinitionMacroAction
    {
        IReferenceableIdentifier DirectionIdentifier { get; set; }
        Boolean HasLimits { get; set; }
        /// <summary>
        /// The minimum and maximum distances are only meaningful while HasLimits is true.
        /// </summary>
        Double MinimumDistance { get; set; }
        Double MaximumDistance { get; set; }
    }
}
