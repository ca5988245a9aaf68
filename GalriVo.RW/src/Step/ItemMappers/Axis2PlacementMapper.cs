/*
 * Declares the reference-direction accessors that placement mappers add to the location handled by
 * PlacementMapper, and supplies a concrete mapper for Axis2Placement3D items. The concrete class
 * only routes each get and set to the matching item property (name, location, reference direction,
 * axis), and its base classes decide the order in which the attributes are read and written.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class Axis2PlacementMapper<TItem, TCartesianPoint, TDirection> : PlacementMapper<TItem, TCartesianPoint>
        where TItem : class, new()
        where TCartesianPoint : class
        where TDirection : class
    {
        protected abstract void SetRefDirection(TItem inItem, TDirection inRefDirection);
        protected abstract TDirection GetRefDirection(TItem inItem);
    }

    /// <summary>
    /// Each override is a plain property access, so every getter returns whatever the item property
    /// holds, null included, without checks.
    /// </summary>
    internal class Axis2Placement3DMapper : Axis2Placement3DBaseMapper<Axis2Placement3D, CartesianPoint, Direction>
    {
        protected override void SetName(Axis2Placement3D inItem, string inName)
            => inItem.Name = inName;

        protected override void SetLocation(Axis2Placement3D inItem, CartesianPoint inLocation)
            => inItem.Location = inLocation;

        protected override void SetRefDirection(Axis2Placement3D inItem, Direction inRefDirection)
            => inItem.RefDirection = inRefDirection;

        protected override void SetAxis(Axis2Placement3D inItem, Direction inAxis)
            => inItem.Axis = inAxis;

        protected override string GetName(Axis2Placement3D inItem)
            => inItem.Name;

        protected override CartesianPoint GetLocation(Axis2Placement3D inItem)
            => inItem.Location;

        protected override Direction GetRefDirection(Axis2Placement3D inItem)
            => inItem.RefDirection;

        protected override Direction GetAxis(Axis2Placement3D inItem)
            => inItem.Axis;
    }
}
