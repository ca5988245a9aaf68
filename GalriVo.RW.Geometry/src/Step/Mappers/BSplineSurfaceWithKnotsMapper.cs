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
    internal class BSplineSurfaceWithKnotsMapper : BSplineSurfaceWithKnotsBaseMapper<BSplineSurface, BSplineSurface, PointRef, BSplineSurfaceForm, KnotType>
    {
        /// <summary>
        /// Returns the valid supported Step syntax.
        /// </summary>
        /// <returns></returns>
        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        /// <summary>
        /// Both names map to this class, so a plain B_SPLINE_SURFACE record is read by the same
        /// setters as one with knots.
        /// </summary>
        private static readonly string[] syntaxes = new string[]
        {
            "B_SPLINE_SURFACE_WITH_KNOTS",
            "B_SPLINE_SURFACE"
        };

        /// <summary>
        /// Returns the best syntax for the specified item.
        /// Used by the <see cref="FileWriter"/> when writing.
        /// </summary>
        /// <param name="inItem">Item to check.</param>
        protected override string GetSyntax(BSplineSurface inItem)
        {
            // A surface writes as B_SPLINE_SURFACE_WITH_KNOTS only when both U and V carry at
            // least one knot; a null or empty list in either direction falls back to
            // B_SPLINE_SURFACE.
            return (inItem.UBs.Knots != null && inItem.UBs.Knots.Count > 0 && inItem.VBs.Knots != null && inItem.VBs.Knots.Count > 0)
                ? "B_SPLINE_SURFACE_WITH_KNOTS"
                : "B_SPLINE_SURFACE";
        }

        /// <summary>
        /// Sets the Name of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inName">Name value.</param>
        protected override void SetName(BSplineSurface inItem, string inName)
        {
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
        /// Sets the SurfaceFrom of the specified FlStepItem.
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
            // A missing (null) closed flag counts as not closed; only an explicit true marks the U
            // direction periodic.
            inItem.UBs.SetIsPeriodicRaw(inUclosed.HasValue && inUclosed.Value);
        }

        /// <summary>
        /// Sets the Vclosed of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inVclosed">Is the Surface closed in the V direction; TRUE if it is closed.</param>
        protected override void SetVclosed(BSplineSurface inItem, bool? inVclosed)
        {
            // A missing (null) closed flag counts as not closed, as in the U direction.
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

        /// <summary>
        /// The merged U knot check reads UBs.Degree, so the degree must be set before the knots
        /// are.
        /// </summary>
        protected override void SetUKnots(BSplineSurface inItem, List<double> inKnots, List<int> inKnotMultiplicities, KnotType inKnotSpec)
        {
            inItem.UBs.Knots = MergeKnots(inKnots, inKnotMultiplicities, inItem.UBs.Degree);
        }

        /// <summary>
        /// Expands the file's distinct knots into the repeated-knot form the model stores, e.g.
        /// knots {0, 1} with multiplicities {4, 4} and degree 3 give {0,0,0,0,1,1,1,1}.
        /// </summary>
        private static List<double> MergeKnots(List<double> inKnots, List<int> inKnotMultiplicities, int inDegree)
        {
            // Each distinct knot needs exactly one multiplicity; a length mismatch throws rather
            // than pairing them wrongly.
            if (inKnotMultiplicities.Count != inKnots.Count)
                throw new ArgumentException("The knot and knot multiplicity lists differ in length.");
            List<double> mergedKnots = new List<double>(inKnots.Count);
            for (int i = 0; i < inKnots.Count; i++)
            {
                // The cast to long keeps degree plus one from overflowing when the degree is
                // int.MaxValue.
                if (inKnotMultiplicities[i] > (long)inDegree + 1)
                    throw new ArgumentException("A knot multiplicity exceeds the degree plus one.");
                // A zero or negative multiplicity adds no copies of that knot.
                for (int j = 0; j < inKnotMultiplicities[i]; j++)
                {
                    mergedKnots.Add(inKnots[i]);
                }
            }
            return mergedKnots;
        }

        /// <summary>
        /// The merged V knot check reads VBs.Degree, so the degree must be set before the knots
        /// are.
        /// </summary>
        protected override void SetVKnots(BSplineSurface inItem, List<double> inKnots, List<int> inKnotMultiplicities, KnotType inKnotSpec)
        {
            inItem.VBs.Knots = MergeKnots(inKnots, inKnotMultiplicities, inItem.VBs.Degree);
        }

        protected override void AfterReadingFileTyped(int inId, BSplineSurface inItem, IBinder inBinder, ExpressFile inFile)
        {
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);

            // The flag read from the file is cleared before MakeUPeriodic, which converts the
            // surface itself; if the conversion throws, the flag is put back so the surface stays
            // marked closed.
            if (inItem.UBs.IsPeriodic)
            {
                try
                {
                    inItem.UBs.SetIsPeriodicRaw(false);
                    inItem.MakeUPeriodic();
                }
                catch (Exception) { inItem.UBs.SetIsPeriodicRaw(true); }
            }
            // The V direction is handled the same way, after U has been converted.
            if (inItem.VBs.IsPeriodic)
            {
                try
                {
                    inItem.VBs.SetIsPeriodicRaw(false);
                    inItem.MakeVPeriodic();
                }
                catch (Exception) { inItem.VBs.SetIsPeriodicRaw(true); }
            }

            // The planar test runs first, so a surface that passes both tests becomes a plane, not
            // a cylinder.
            if (inBinder.GeometrySimplifier.SimplifySurfaces)
            {
                PlanarSurface planarSurface; CylindricalSurface cylindricalSurface;
                if (inItem.IsPlanar(inBinder.GeometrySimplifier.LinearTolerance, out planarSurface))
                {
                    ReplacingInfos replacingInfos = new ReplacingInfos(false);
                    // Every editable parent of this record is pointed at the simpler surface; the
                    // spline itself is left as read.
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
            // The surface form is always written as unspecified, since the form read from the file
            // is not stored.
            return BSplineSurfaceForm.Unspecified;
        }

        /// <summary>
        /// Returns the Uclosed of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override bool? GetUclosed(BSplineSurface inItem)
        {
            // Periodic in the model is written as closed in the file.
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

        /// <summary>
        /// Returns the list of UMultiplicities of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override List<int> GetUMultiplicities(BSplineSurface inItem)
        {
            // The list is sized to the expanded knot count and trimmed to the runs found after
            // the walk; GetMulti must return at least 1 or the loop never ends.
            int originalKnotsCount = inItem.UBs.Knots.Count;
            List<int> knotMultiplicities = new List<int>(originalKnotsCount);

            int i;
            for (i = 0; i < originalKnotsCount; i++)
            {
                // The zeros are placeholders so entries can be written by index below.
                knotMultiplicities.Add(0);
            }

            i = 0;
            int j = 0;
            while (i < originalKnotsCount)
            {
                // The walk jumps over each run of equal knots; for {0,0,0,0,1,1,1,1} it gives 4
                // and 4 at indices 0 and 1.
                int knot = inItem.UBs.GetMulti(i);
                knotMultiplicities[j] = knot;
                i += knot; j++;
            }
            knotMultiplicities.RemoveRange(j, knotMultiplicities.Count - j);

            return knotMultiplicities;
        }

        /// <summary>
        /// Returns the list of VMultiplicities of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override List<int> GetVMultiplicities(BSplineSurface inItem)
        {
            // This mirrors GetUMultiplicities for the V knots.
            int originalKnotsCount = inItem.VBs.Knots.Count;
            List<int> knotMultiplicities = new List<int>(originalKnotsCount);

            int i;
            for (i = 0; i < originalKnotsCount; i++)
            {
                knotMultiplicities.Add(0);
            }

            i = 0;
            int j = 0;
            while (i < originalKnotsCount)
            {
				int knot=inItem.VBs.GetMulti(i);
                knotMultiplicities[j] = knot;
                i += knot; j++;
            }
            knotMultiplicities.RemoveRange(j, knotMultiplicities.Count - j);

            return knotMultiplicities;
        }

        /// <summary>
        /// Returns the list of Uknots of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override List<double> GetUKnots(BSplineSurface inItem)
        {
            // Keeps one value per run of equal knots, in step with GetUMultiplicities; the unused
            // rest of the list is removed.
            int originalKnotsCount = inItem.UBs.Knots.Count;
            List<double> knots = new List<double>(originalKnotsCount);

            int i;
            for (i = 0; i < originalKnotsCount; i++)
            {
                knots.Add(0);
            }

            i = 0;
            int j = 0;
            while (i < originalKnotsCount)
            {
                int knot = inItem.UBs.GetMulti(i);
                knots[j] = inItem.UBs.Knots[i];
                i += knot; j++;
            }
            knots.RemoveRange(j, knots.Count - j);

            return knots;
        }

        /// <summary>
        /// Returns the list of VKnots of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override List<double> GetVKnots(BSplineSurface inItem)
        {
            // This mirrors GetUKnots for the V knots.
            int originalKnotsCount = inItem.VBs.Knots.Count;
            List<double> knots = new List<double>(originalKnotsCount);

            int i;
            for (i = 0; i < originalKnotsCount; i++)
            {
                knots.Add(0);
            }

            i = 0;
            int j = 0;
            while (i < originalKnotsCount)
            {
                int knot = inItem.VBs.GetMulti(i);
                knots[j] = inItem.VBs.Knots[i];
                i += knot; j++;
            }
            knots.RemoveRange(j, knots.Count - j);

            return knots;
        }

        /// <summary>
        /// Returns the specs of the knots of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override KnotType GetKnotSpec(BSplineSurface inItem)
        {
            // A single knot type is written for the whole surface, so U and V must both match it;
            // a mix falls back to unspecified.
            if (inItem.UBs.IsUniform && inItem.VBs.IsUniform)
            {
                return KnotType.Uniform_Knots;
            }
            else if (inItem.UBs.IsQuasiUniform && inItem.VBs.IsQuasiUniform)
            {
                return KnotType.Quasi_Uniform_Knots;
            }
            else if (inItem.UBs.IsCubicBezierLike && inItem.VBs.IsCubicBezierLike)
            {
                return KnotType.Piecewise_Bezier_Knots;
            }

            return KnotType.Unspecified;
        }

    }
}
