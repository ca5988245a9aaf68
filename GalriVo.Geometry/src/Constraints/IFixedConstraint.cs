/*
 * Constraint contract whose only added member is a read-write IConstrainable, FixedRigidGroup.
 */
using GalriVo.Core.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Scenes;


namespace GalriVo.Geometry.Constraints
{
    public interface IFixedConstraint : IConstraint
    {
        IConstrainable FixedRigidGroup { get; set; }
    }
}
