/*
 * Spherical joint handle contract; unlike the prismatic and revolute handles it exposes no target
 * value, only one UpdateAll call beyond IJointHandle.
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
    public interface ISphericalJointHandle : IJointHandle
    {
        void UpdateAll();
    }
}
