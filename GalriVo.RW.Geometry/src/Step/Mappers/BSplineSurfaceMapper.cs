using GalriVo.Base.Editables;
using GalriVo.Geometry;
using GalriVo.Geometry.Surfaces;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.ItemMappers;
using GalriVo.RW.Step.Items;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    /// <summary>
    /// Mapper for <see cref="BSplineSurface"/>.
    /// </summary>
    internal class BSplineSurfaceMapper : BSplineSurfaceBaseMapper<BSplineSurface, PointRef, BSplineSurfaceForm>
    {
        /// <summary>
        /// Sets the Name of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inName">Name value.</param>
        protected override void SetName(BSplineSurface inItem, string inName)
        {
            // This mapper reads and writes surfaces with no knot lists; the periodic and simplify
            // steps match the knot mapper.
            inItem.SetUserNameRaw(inName);
        }

        /// <summary>
        /// Sets the UDegree of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inUdegree">Surface degree in the U direction.</param>
        protected override void SetUdegree(BSplineSurface inItem, int inUdegree)
        {
            inItem.UBs.Degree = inUdegree;
        }

        /// <summary>
        /// Sets the VDegree of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inVdegree">Surface degree in the V direction.</param>
        protected override void SetVdegree(BSplineSurface inItem, int inVdegree)
        {
            inItem.VBs.Degree = inVdegree;
        }

        /// <summary>
        /// Sets the ControlPointsList of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inControlPointsList">A 2D-list of <see cref="PointRef"/>'s containing the control points.</param>
        protected override void SetControlPointsList(BSplineSurface inItem, List<List<PointRef>> inControlPointsList)
        {
            inItem.SetCtrlPointListRaw(inControlPointsList);
        }

        /// <summary>
        /// Sets a single control point of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inIndix1">Index for the first dimension.</param>
        /// <param name="inIndix2">Index for the second dimension.</param>
        /// <param name="inControlPoint">The <see cref="PointRef"/> that contains the control point.</param>
        protected override void SetControlPoint(BSplineSurface inItem, int inIndix1, int inIndix2, PointRef inControlPoint)
        {
            inItem.SetCtrlPointRaw(inIndix1, inIndix2, inControlPoint);
        }

        /// <summary>
        /// Sets the SurfaceForm of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inSurfaceForm">The surface form of the bsplinecurve.</param>
        protected override void SetSurfaceForm(BSplineSurface inItem, BSplineSurfaceForm inSurfaceForm)
        {
            // Not used.
        }

        /// <summary>
        /// Sets the Uclosed of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inUclosed">Is the Surface closed in the U direction; TRUE if it is closed.</param>
        protected override void SetUclosed(BSplineSurface inItem, bool? inUclosed)
        {
            // A missing (null) closed flag counts as not closed.
            inItem.UBs.SetIsPeriodicRaw(inUclosed.HasValue && inUclosed.Value);
        }

        /// <summary>
        /// Sets the Vclosed of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inVclosed">Is the Surface closed in the V direction; TRUE if it is closed.</param>
        protected override void SetVclosed(BSplineSurface inItem, bool? inVclosed)
        {
            // A missing (null) closed flag counts as not closed.
            inItem.VBs.SetIsPeriodicRaw(inVclosed.HasValue && inVclosed.Value);
        }

        /// <summary>
        /// Sets the SelfIntersect of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inSelfIntersect">Does the surface self-intersect in either parameter, 
        /// if the domain is infinite in that parameter ?</param>
        protected override void SetSelfIntersect(BSplineSurface inItem, bool? inSelfIntersect)
        {
            // Not used.
        }

        protected override void AfterReadingFileTyped(int inId, BSplineSurface inItem, IBinder inBinder, ExpressFile inFile)
        {
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);

            // The flag is cleared before MakeUPeriodic converts the surface; if the conversion
            // throws, it is set again so the surface still reads as closed.
            if (inItem.UBs.IsPeriodic)
            {
                try { inItem.UBs.SetIsPeriodicRaw(false); inItem.MakeUPeriodic(); }
                catch (Exception) { inItem.UBs.SetIsPeriodicRaw(true); }
            }
            // The V direction is handled the same way, after U.
            if (inItem.VBs.IsPeriodic)
            {
                try { inItem.VBs.SetIsPeriodicRaw(false); inItem.MakeVPeriodic(); }
                catch (Exception) { inItem.VBs.SetIsPeriodicRaw(true); }
            }

            // The planar test has priority; the cylinder test runs only when the surface is not
            // planar.
            if (inBinder.GeometrySimplifier.SimplifySurfaces)
            {
                PlanarSurface planarSurface; CylindricalSurface cylindricalSurface;
                if (inItem.IsPlanar(inBinder.GeometrySimplifier.LinearTolerance, out planarSurface))
                {
                    ReplacingInfos replacingInfos = new ReplacingInfos(false);
                    // Each editable parent is redirected to the simpler surface.
                    foreach (IEditable ed in inBinder.GetParentItems<IEditable>(inId))
                    {
                        ed.ReplaceReference(inItem, planarSurface, replacingInfos);
                    }
                }
                else if (inItem.IsCylindrical(inBinder.GeometrySimplifier.LinearTolerance, out cylindricalSurface))
                {
                    ReplacingInfos replacingInfos = new ReplacingInfos(false);
                    foreach (IEditable ed in inBinder.GetParentItems<IEditable>(inId))
                    {
                        ed.ReplaceReference(inItem, cylindricalSurface, replacingInfos);
                    }
                }
            }

        }

        /// --- SAVING ---

        /// <summary>
        /// Returns the value of the Name of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override string GetName(BSplineSurface inItem)
        {
            return inItem.UserName;
        }

        /// <summary>
        /// Returns the map of UDegree of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override int GetUdegree(BSplineSurface inItem)
        {
            return inItem.UBs.Degree;
        }

        /// <summary>
        /// Returns the VDegree of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override int GetVdegree(BSplineSurface inItem)
        {
            return inItem.VBs.Degree;
        }

        /// <summary>
        /// Returns the ControlPointsList of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override List<List<PointRef>> GetControlPointsList(BSplineSurface inItem)
        {
            return inItem.CtrlPointList;
        }

        /// <summary>
        /// Returns the SurfaceForm of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override BSplineSurfaceForm GetSurfaceForm(BSplineSurface inItem)
        {
            // The surface form is not stored, so it is always written as unspecified.
            return BSplineSurfaceForm.Unspecified;
        }

        /// <summary>
        /// Returns the Uclosed of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override bool? GetUclosed(BSplineSurface inItem)
        {
            return inItem.UBs.IsPeriodic;
        }

        /// <summary>
        /// Returns the Vclosed of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override bool? GetVclosed(BSplineSurface inItem)
        {
            return inItem.VBs.IsPeriodic;
        }

        /// <summary>
        /// Returns the Selfintersect of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override bool? GetSelfIntersect(BSplineSurface inItem)
        {
            // Self-intersection is always written as unknown (null).
            return null;
        }
    }
}
