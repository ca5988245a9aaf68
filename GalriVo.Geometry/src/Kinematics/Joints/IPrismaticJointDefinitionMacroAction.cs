/*
 * Macro action holding a prismatic pair joint's settings: a referenced direction, a HasLimits flag
 * and minimum and maximum distances as Double.
 */
using GalriVo.Base;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.Parameters;
using GalriVo.Geometry.Macros;
using System;

namespace GalriVo.Geometry.Kinematics.Joints
{
    public interface IPrismaticJointDefinitionMacroAction : IPairJointDefinitionMacroAction
    {
        IReferenceableIdentifier DirectionIdentifier { get; set; }
        Boolean HasLimits { get; set; }
        Double MinimumDistance { get; set; }
        Double MaximumDistance { get; set; }
    }
}
