/*
 * Adapts the generic B-spline surface mapping to BSplineSurface objects. It does this by
 * overriding the accessor hooks that BSplineSurfaceBaseMapper declares. Each override reads or
 * assigns one property of the item and does nothing else. The internal non-generic class fixes the
 * point type to CartesianPoint. The public generic class lets another point class be used, as long
 * as it is a reference type. The mapper adds no fields of its own, so all data read or written
 * lives on the item.
 */
using System;
using System.Collections.Generic;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// BSplineSurfaceMapper class for the default point type.
    /// </summary>
    internal class BSplineSurfaceMapper : BSplineSurfaceMapper<CartesianPoint>
    {
    }

    /// <summary>
    /// BSplineSurfaceMapper class.
    /// </summary>
    /// <typeparam name="TCartesianPoint">CartesianPoint type.</typeparam>
    public class BSplineSurfaceMapper<TCartesianPoint> : BSplineSurfaceBaseMapper<BSplineSurface<TCartesianPoint>, TCartesianPoint, BSplineSurfaceForm> where TCartesianPoint : class
    {
        protected override void SetName(BSplineSurface<TCartesianPoint> inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetUdegree(BSplineSurface<TCartesianPoint> inItem, Int32 inUdegree)
        {
            inItem.Udegree = inUdegree;
        }

        protected override void SetVdegree(BSplineSurface<TCartesianPoint> inItem, Int32 inVdegree)
        {
            inItem.Vdegree = inVdegree;
        }

        /// <summary>
        /// Replaces the whole nested list on the item. The first index selects a row and the second
        /// selects an entry within that row, which is how SetControlPoint indexes it.
        /// </summary>
        protected override void SetControlPointsList(BSplineSurface<TCartesianPoint> inItem, List<List<TCartesianPoint>> inControlPointsList)
        {
            inItem.ControlPointsList = inControlPointsList;
        }        

        /// <summary>
        /// Writes into the list already on the item, so SetControlPointsList must first have stored
        /// at least inIndix1 + 1 rows, with row inIndix1 holding at least inIndix2 + 1 entries.
        /// Otherwise the List indexer throws ArgumentOutOfRangeException, or NullReferenceException
        /// if no list was set. For example, with a 3 by 4 grid, (2, 3) is the last valid index
        /// pair.
        /// </summary>
        protected override void SetControlPoint(BSplineSurface<TCartesianPoint> inItem, Int32 inIndix1, Int32 inIndix2, TCartesianPoint inControlPoint)
        {
            inItem.ControlPointsList[inIndix1][inIndix2] = inControlPoint;
        }

        protected override void SetSurfaceForm(BSplineSurface<TCartesianPoint> inItem, BSplineSurfaceForm inSurfaceForm)
        {
            inItem.SurfaceForm = inSurfaceForm;
        }

        /// <summary>
        /// The closed and self-intersect flags are nullable Booleans, so null is passed through as
        /// is and stays distinct from false.
        /// </summary>
        protected override void SetUclosed(BSplineSurface<TCartesianPoint> inItem, Boolean? inUclosed)
        {
            inItem.Uclosed = inUclosed;
        }

        protected override void SetVclosed(BSplineSurface<TCartesianPoint> inItem, Boolean? inVclosed)
        {
            inItem.Vclosed = inVclosed;
        }

        protected override void SetSelfIntersect(BSplineSurface<TCartesianPoint> inItem, Boolean? inSelfIntersect)
        {
            inItem.SelfIntersect = inSelfIntersect;
        }

        protected override string GetName(BSplineSurface<TCartesianPoint> inItem)
        {
            return inItem.Name;
        }

        protected override int GetUdegree(BSplineSurface<TCartesianPoint> inItem)
        {
            return inItem.Udegree;
        }

        protected override int GetVdegree(BSplineSurface<TCartesianPoint> inItem)
        {
            return inItem.Vdegree;
        }

        protected override List<List<TCartesianPoint>> GetControlPointsList(BSplineSurface<TCartesianPoint> inItem)
        {
            return inItem.ControlPointsList;
        }

        protected override BSplineSurfaceForm GetSurfaceForm(BSplineSurface<TCartesianPoint> inItem)
        {
            return inItem.SurfaceForm;
        }

        protected override bool? GetUclosed(BSplineSurface<TCartesianPoint> inItem)
        {
            return inItem.Uclosed;
        }

        protected override bool? GetVclosed(BSplineSurface<TCartesianPoint> inItem)
        {
            return inItem.Vclosed;
        }

        protected override bool? GetSelfIntersect(BSplineSurface<TCartesianPoint> inItem)
        {
            return inItem.SelfIntersect;
        }
    }
}
