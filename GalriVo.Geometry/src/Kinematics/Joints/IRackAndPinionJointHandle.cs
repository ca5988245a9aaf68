/*
 * Rack and pinion joint handle that adds no members to IJointHandle; a type test can still pick
 * this joint kind out.
 */
using GalriVo.Geometry.Assemblies;
using GalriVo.Base.Geometry;
using GalriVo.Base.Editables;
using GalriVo.Geometry.Providers;
using GalriVo.Base;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Parameters;
using GalriVo.Base.Macros;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Base.Documents;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Geometry.Kinematics.Joints
{
    public interface IRackAndPinionJointHandle : IJointHandle
    {

    }
}
