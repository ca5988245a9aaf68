/*
 * Handle contract for a prismatic joint, adding to IJointHandle an UpdateDirection call and a
 * target distance that is read and written as float, not Double.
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
    public interface IPrismaticJointHandle : IJointHandle
    {
        void UpdateDirection();
        float GetTargetDistance();
        void SetTargetDistance(float inDistance);
    }
}
