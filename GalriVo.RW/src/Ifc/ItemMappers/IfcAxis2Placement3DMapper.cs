/*
 * Binds the axis-placement mapper to concrete storage: each accessor reads or writes one property
 * of IfcAxis2Placement3D, and a non-generic class fixes the direction and point types.
 */
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// Closes both type parameters with IfcDirection and IfcCartesianPoint, which gives a mapper
    /// that can be used without generic arguments.
    /// </summary>
    class IfcAxis2Placement3DMapper
        : IfcAxis2Placement3DMapper<IfcDirection, IfcCartesianPoint>
    {

    }

    /// <summary>
    /// The type parameters are declared direction first and point second, but they are passed to
    /// the base in the opposite order, point then direction; keep that swap when adding or changing
    /// arguments.
    /// </summary>
    public class IfcAxis2Placement3DMapper<TIfcDirection, TIfcCartesianPoint>
        : IfcAxis2Placement3DBaseMapper<IfcAxis2Placement3D<TIfcDirection, TIfcCartesianPoint>, TIfcCartesianPoint, TIfcDirection>
        where TIfcDirection : class
        where TIfcCartesianPoint : class
    {
        /// <summary>
        /// Satisfies the placement base mapper, which deals with the location before this level's
        /// two directions.
        /// </summary>
        protected override void SetLocation(IfcAxis2Placement3D<TIfcDirection, TIfcCartesianPoint> inItem, TIfcCartesianPoint inLocation)
        {
            inItem.Location = inLocation;
        }
        protected override void SetAxis(IfcAxis2Placement3D<TIfcDirection, TIfcCartesianPoint> inItem, TIfcDirection inAxis)
        {
            inItem.Axis = inAxis;
        }
        protected override void SetRefDirection(IfcAxis2Placement3D<TIfcDirection, TIfcCartesianPoint> inItem, TIfcDirection inRefDirection)
        {
            inItem.RefDirection = inRefDirection;
        }

        protected override TIfcCartesianPoint GetLocation(IfcAxis2Placement3D<TIfcDirection, TIfcCartesianPoint> inItem)
        {
            return inItem.Location;
        }
        protected override TIfcDirection GetAxis(IfcAxis2Placement3D<TIfcDirection, TIfcCartesianPoint> inItem)
        {
            return inItem.Axis;
        }
        protected override TIfcDirection GetRefDirection(IfcAxis2Placement3D<TIfcDirection, TIfcCartesianPoint> inItem)
        {
            return inItem.RefDirection;
        }
    }
}
