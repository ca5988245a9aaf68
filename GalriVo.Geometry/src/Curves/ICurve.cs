/*
 * Contract for a parametric curve that is also a geometry item and geometric information provider:
 * it exposes its parameter range and period, start, end and middle points, and evaluation of
 * points, derivatives, polylines and projections.
 */
using GalriVo.Base.Editables;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Representations;
using GalriVo.Base.Geometry;
using GalriVo.Core.Attributes;


namespace GalriVo.Geometry.Curves
{
	public interface ICurve : IGeometryItem, IGeometricalInformationsProvider
	{
		Range1D Range { get; }

		Range1D PeriodRange { get; }

		double Ts { get; }

		double Te { get; }

		Point Ps { get; }

		Point Pe { get; }

		Point Pm { get; }

		Curve.Topology GetTopology();

		Point GetPoint(double inParameter);

		/// <summary>
		/// Reports the range through its out parameter, with the bool as the result flag.
		/// </summary>
		bool GetFullRange(out Range1D outRange);

		Vector GetDerivative(Curve.Degree inDegree, double inParameter);

		Vector GetDerivative(Curve.Degree inDegree, double inParameter, Curve.DerivativeSideType inSide);

		PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance);

		/// <summary>
		/// Same as the previous overload but also takes an inEval predicate over a Curve and two
		/// Points.
		/// </summary>
		PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance, System.Func<Curve, Point, Point, bool> inEval);

		double FindParameterOfProjection(Point inPoint);

		double ParameterToRange(double inParameter);

		/// <summary>
		/// Takes a radius and, besides the bool result, hands back a CircleCurve through its out
		/// parameter.
		/// </summary>
		bool IsFullCircle(double inRadius, out CircleCurve outCircleCurve);

		/// <summary>
		/// Returns a concrete Curve, not an ICurve, built for the given Frame.
		/// </summary>
		Curve CopyAbsolute(Frame inFrame);

	}
}
