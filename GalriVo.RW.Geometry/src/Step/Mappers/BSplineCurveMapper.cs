/*
 * Maps STEP B-spline curves onto BSplineCurve objects, storing the name, degree, control points
 * and closed flag while reading. After the file is read, a curve flagged closed is converted to
 * periodic form and its range is taken from the spline. When the binder's simplifier asks for it,
 * a curve found straight or circular within tolerance is swapped for a LineCurve or CircleCurve in
 * every parent item that refers to it. On writing, the curve form is always Unspecified and
 * self-intersection is null.
 */
using GalriVo.Base.Editables;
using GalriVo.Geometry;
using GalriVo.Geometry.Curves;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.ItemMappers;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Geometry.Step.Mappers
{
	internal class BSplineCurveMapper : BSplineCurveBaseMapper<BSplineCurve, PointRef, BSplineCurveForm>
	{
		protected override void SetName(BSplineCurve inItem, string inName) => inItem.SetUserNameRaw(inName);

		protected override void SetDegree(BSplineCurve inItem, int inDegree) => inItem.Bs.Degree = inDegree;

		protected override void SetControlPointsList(BSplineCurve inItem, System.Collections.Generic.List<PointRef> inControlPointsList)
		{
			inItem.SetCtrlPointListRaw(inControlPointsList);
		}

		protected override void SetControlPoint(BSplineCurve inItem, int inIndix, PointRef inControlPoint)
		{
			inItem.SetCtrlPointRaw(inIndix, inControlPoint);
		}

		protected override void SetCurveForm(BSplineCurve inItem, BSplineCurveForm inCurveForm)
		{
		}

		protected override void SetClosedCurve(BSplineCurve inItem, bool? inClosedCurve)
		{
			// Only an explicit true marks the spline periodic, so false and an absent value both
			// leave it non-periodic.
			inItem.Bs.SetIsPeriodicRaw(inClosedCurve.HasValue && inClosedCurve.Value == true);
		}

		protected override void SetSelfIntersect(BSplineCurve inItem, bool? inSelfIntersect)
		{
		}

		protected override void AfterReadingFileTyped(int inId, BSplineCurve inItem, IBinder inBinder, Express.ExpressFile inFile)
		{
			base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);

			// The flag set by SetClosedCurve is cleared first, and MakePeriodicRaw then performs
			// the periodic conversion on the curve.
			if (inItem.Bs.IsPeriodic)
			{
				inItem.Bs.SetIsPeriodicRaw(false);
				inItem.MakePeriodicRaw();
			}

			// The range is read after the periodic step, so it reflects the spline as converted.
			inItem.SetRangeRaw(inItem.Bs.GetRange());

			if (inBinder.GeometrySimplifier.SimplifyCurves)
			{
				// The line test runs before the circle test, so a curve within tolerance of both
				// becomes a line; the circle test also uses LinearTolerance.
				if (inItem.IsLinear(inBinder.GeometrySimplifier.LinearTolerance, out LineCurve lineCurve))
				{
					Base.Editables.ReplacingInfos lReplacingInfos = new Base.Editables.ReplacingInfos(false);

					foreach (var item in inBinder.GetParentItems<IEditable>(inId))
					{
						item.ReplaceReference(inItem, lineCurve, lReplacingInfos);
					}
				}
				else if (inItem.IsCircular(inBinder.GeometrySimplifier.LinearTolerance, out CircleCurve arc))
				{
					Base.Editables.ReplacingInfos lReplacingInfos = new Base.Editables.ReplacingInfos(false);

					foreach (var item in inBinder.GetParentItems<IEditable>(inId))
					{
						item.ReplaceReference(inItem, arc, lReplacingInfos);
					}
				}
			}
		}

		protected override string GetName(BSplineCurve inItem) => inItem.UserName;

		protected override int GetDegree(BSplineCurve inItem) => inItem.Bs.Degree;

		protected override System.Collections.Generic.List<PointRef> GetControlPointsList(BSplineCurve inItem) => inItem.CtrlPointList;

		protected override BSplineCurveForm GetCurveForm(BSplineCurve inItem)
		{
			return BSplineCurveForm.Unspecified;
		}

		protected override bool? GetClosedCurve(BSplineCurve inItem) => inItem.Bs.IsPeriodic;

		protected override bool? GetSelfIntersect(BSplineCurve inItem) => null;
	}
}
