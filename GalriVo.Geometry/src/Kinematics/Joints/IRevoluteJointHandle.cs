/*
 * Handle contract for a revolute joint: besides UpdateAxis, the target angle and angular speed
 * pass as float, unlike the Double angles kept in the definition macro action.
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

namespace GalriVo.Geometry.Kinematics.Joints
{
    public interface IRevoluteJointHandle : IJointHandle
    {
        void UpdateAxis();
        float GetTargetAngle();
        void SetTargetAngle(float inAngle);
        void SetAngularSpeed(float inAngularSpeed);
    }
}
