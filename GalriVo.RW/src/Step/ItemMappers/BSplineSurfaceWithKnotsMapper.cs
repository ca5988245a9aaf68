/*
 * Does the same accessor work as the plain B-spline surface mapper, but for
 * BSplineSurfaceWithKnots items, and adds the knot data. For each direction the knot data is a
 * list of knot values, a parallel list of multiplicities, and a knot spec.
 * BSplineSurfaceWithKnotsBaseMapper receives the item type twice as type arguments, and this class
 * fills each hook it declares with a direct property read or write. The internal class binds the
 * point type to CartesianPoint. The U and V knot setters share the single KnotSpec property, so
 * the value kept is the one from whichever setter ran last.
 */
using System;
using System.Collections.Generic;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// BSplineSurfaceWithKnotsMapper class for the default point type.
    /// </summary>
    internal class BSplineSurfaceWithKnotsMapper : BSplineSurfaceWithKnotsMapper<CartesianPoint>
    {
    }

    /// <summary>
    /// BSplineSurfaceWithKnotsMapper class.
    /// </summary>
    /// <typeparam name="TCartesianPoint">CartesianPoint type.</typeparam>
    public class BSplineSurfaceWithKnotsMapper<TCartesianPoint> : BSplineSurfaceWithKnotsBaseMapper<BSplineSurfaceWithKnots<TCartesianPoint>, BSplineSurfaceWithKnots<TCartesianPoint>, TCartesianPoint, BSplineSurfaceForm, KnotType> where TCartesianPoint : class
    {
        protected override void SetName(BSplineSurfaceWithKnots<TCartesianPoint> inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetUdegree(BSplineSurfaceWithKnots<TCartesianPoint> inItem, Int32 inUdegree)
        {
            inItem.Udegree = inUdegree;
        }

        protected override void SetVdegree(BSplineSurfaceWithKnots<TCartesianPoint> inItem, Int32 inVdegree)
        {
            inItem.Vdegree = inVdegree;
        }

        protected override void SetControlPointsList(BSplineSurfaceWithKnots<TCartesianPoint> inItem, List<List<TCartesianPoint>> inControlPointsList)
        {
            inItem.ControlPointsList = inControlPointsList;
        }        

        /// <summary>
        /// Assigns into the existing grid, so SetControlPointsList must already have stored rows
        /// and entries that cover both indexes. An index at or past a row's Count throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected override void SetControlPoint(BSplineSurfaceWithKnots<TCartesianPoint> inItem, Int32 inIndix1, Int32 inIndix2, TCartesianPoint inControlPoint)
        {
            inItem.ControlPointsList[inIndix1][inIndix2] = inControlPoint;
        }

        protected override void SetSurfaceForm(BSplineSurfaceWithKnots<TCartesianPoint> inItem, BSplineSurfaceForm inSurfaceForm)
        {
            inItem.SurfaceForm = inSurfaceForm;
        }

        /// <summary>
        /// The flag is nullable, so null is stored unchanged rather than turned into false.
        /// </summary>
        protected override void SetUclosed(BSplineSurfaceWithKnots<TCartesianPoint> inItem, Boolean? inUclosed)
        {
            inItem.Uclosed = inUclosed;
        }

        protected override void SetVclosed(BSplineSurfaceWithKnots<TCartesianPoint> inItem, Boolean? inVclosed)
        {
            inItem.Vclosed = inVclosed;
        }

        protected override void SetSelfIntersect(BSplineSurfaceWithKnots<TCartesianPoint> inItem, Boolean? inSelfIntersect)
        {
            inItem.SelfIntersect = inSelfIntersect;
        }

        /// <summary>
        /// Stores the U knot values and their multiplicities as given, with no check that the two
        /// lists have the same length. The knot spec goes into the surface-wide KnotSpec property,
        /// not a U-only one.
        /// </summary>
        protected override void SetUKnots(BSplineSurfaceWithKnots<TCartesianPoint> inItem, List<double> inKnots, List<int> inKnotMultiplicities, KnotType inKnotSpec)
        {
            inItem.Uknots = inKnots;
            inItem.Umultiplicities = inKnotMultiplicities;
            inItem.KnotSpec = inKnotSpec;
        }

        /// <summary>
        /// Mirrors SetUKnots for the V direction and overwrites the same KnotSpec. If SetUKnots
        /// stored one spec and this call passes another, only this call's value survives, and
        /// GetKnotSpec returns it for both directions.
        /// </summary>
        protected override void SetVKnots(BSplineSurfaceWithKnots<TCartesianPoint> inItem, List<double> inKnots, List<int> inKnotMultiplicities, KnotType inKnotSpec)
        {
            inItem.Vknots = inKnots;
            inItem.Vmultiplicities = inKnotMultiplicities;
            inItem.KnotSpec = inKnotSpec;
        }

        protected override string GetName(BSplineSurfaceWithKnots<TCartesianPoint> inItem)
        {
            return inItem.Name;
        }

        protected override Int32 GetUdegree(BSplineSurfaceWithKnots<TCartesianPoint> inItem)
        {
            return inItem.Udegree;
        }

        protected override Int32 GetVdegree(BSplineSurfaceWithKnots<TCartesianPoint> inItem)
        {
            return inItem.Vdegree;
        }

        protected override List<List<TCartesianPoint>> GetControlPointsList(BSplineSurfaceWithKnots<TCartesianPoint> inItem)
        {
            return inItem.ControlPointsList;
        }

        protected override BSplineSurfaceForm GetSurfaceForm(BSplineSurfaceWithKnots<TCartesianPoint> inItem)
        {
            return inItem.SurfaceForm;
        }

        protected override Boolean? GetUclosed(BSplineSurfaceWithKnots<TCartesianPoint> inItem)
        {
            return inItem.Uclosed;
        }

        protected override Boolean? GetVclosed(BSplineSurfaceWithKnots<TCartesianPoint> inItem)
        {
            return inItem.Vclosed;
        }

        protected override Boolean? GetSelfIntersect(BSplineSurfaceWithKnots<TCartesianPoint> inItem)
        {
            return inItem.SelfIntersect;
        }

        /// <summary>
        /// Returns the item's Umultiplicities property, the one SetUKnots assigns. It pairs
        /// position by position with the knot values from GetUKnots.
        /// </summary>
        protected override List<int> GetUMultiplicities(BSplineSurfaceWithKnots<TCartesianPoint> inItem)
        {
            return inItem.Umultiplicities;
        }

        protected override List<int> GetVMultiplicities(BSplineSurfaceWithKnots<TCartesianPoint> inItem)
        {
            return inItem.Vmultiplicities;
        }

        protected override List<double> GetUKnots(BSplineSurfaceWithKnots<TCartesianPoint> inItem)
        {
            return inItem.Uknots;
        }

        protected override List<double> GetVKnots(BSplineSurfaceWithKnots<TCartesianPoint> inItem)
        {
            return inItem.Vknots;
        }

        /// <summary>
        /// There is one spec per surface, not one per direction, which is why both knot setters
        /// write to it.
        /// </summary>
        protected override KnotType GetKnotSpec(BSplineSurfaceWithKnots<TCartesianPoint> inItem)
        {
            return inItem.KnotSpec;
        }
    }
}
