/*
 * Extension helpers that move polylines between 3D, UV and 2D coordinates through the given
 * transformers, and scale 2D polylines to and from integer points. The integer form is built as
 * nested lists of IntPoint, one list per polygon. AddIntersections splits a 2D polyline in place
 * wherever a given segment crosses it.
 */
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Algos;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Meshes.Makers;
using System.Collections.Generic;

namespace GalriVo.Geometry.Extensions
{
	public static class PolylineExtensions
	{
		/// <summary>
		/// The transformer builds the point list and may update inShift; the chosen orientation and
		/// the inner-loop flag are then stamped on the result.
		/// </summary>
		internal static MeshMakerPointList ToUVSpace(this PolylineCurve inPolyline, IUVSpaceTransformer inSpaceTransfomer, MeshMakerPointList.Orientation inOrientation, bool inIsInnerLoop, ref int inShift)
		{
			MeshMakerPointList lMeshMakerPointList = inSpaceTransfomer.ToUVSpace(inPolyline, ref inShift);
			lMeshMakerPointList.SetOrientation(inOrientation);
			lMeshMakerPointList.IsInnerLoop = inIsInnerLoop;
			return lMeshMakerPointList;
		}

		/// <summary>
		/// Same as the overload above, but leaves whatever orientation the transformer produced.
		/// </summary>
		internal static MeshMakerPointList ToUVSpace(this PolylineCurve inPolyline, IUVSpaceTransformer inSpaceTransfomer, bool inIsInnerLoop, ref int inShift)
		{
			MeshMakerPointList lMeshMakerPointList = inSpaceTransfomer.ToUVSpace(inPolyline, ref inShift);
			lMeshMakerPointList.IsInnerLoop = inIsInnerLoop;
			return lMeshMakerPointList;
		}

		public static MeshMakerPointList To2DSpace(this PolylineCurve inPolyline, I2DSpaceTransformer inSpaceTransfomer, MeshMakerPointList.Orientation inOrientation, bool inIsInnerLoop, ref int inShift)
		{
			MeshMakerPointList lMeshMakerPointList = inSpaceTransfomer.To2DSpace(inPolyline, ref inShift);
			lMeshMakerPointList.SetOrientation(inOrientation);
			lMeshMakerPointList.IsInnerLoop = inIsInnerLoop;
			return lMeshMakerPointList;
		}

		/// <summary>
		/// Maps each point in order, so the 2D polyline has the same count and indexing as the 3D
		/// one.
		/// </summary>
		public static PolylineCurve2D To2DSpace(this PolylineCurve inPolyline, I2DSpaceTransformer inSpaceTransfomer)
		{
			PolylineCurve2D lPolylineCurve2D = new PolylineCurve2D(inPolyline.Count);
			for (int i = 0; i < inPolyline.Count; i++)
				lPolylineCurve2D.Add(inSpaceTransfomer.To2DSpace(inPolyline[i]));
			return lPolylineCurve2D;
		}

		/// <summary>
		/// The extra U and V outputs from the transformer are discarded.
		/// </summary>
		public static PolylineCurve From2DSpace(this PolylineCurve2D inPolyline, I2DSpaceTransformer inSpaceTransfomer)
		{
			double lU;
			double lV;
			PolylineCurve lPolylineCurve = new PolylineCurve(inPolyline.Count);
			for (int i = 0; i < inPolyline.Count; i++)
				lPolylineCurve.Add(inSpaceTransfomer.From2DSpace(inPolyline[i], out lU, out lV));
			return lPolylineCurve;
		}

		internal static List<List<IntPoint>> ToIntPoint(this List<PolylineCurve2D> inList, double inFactor)
		{
			List<List<IntPoint>> lPolygons = new List<List<IntPoint>>(inList.Count);
			for (int i = 0; i < inList.Count; i++)
				lPolygons.Add(inList[i].ToIntPoint(inFactor));
			return lPolygons;
		}

		internal static List<IntPoint> ToIntPoint(this PolylineCurve2D inPolyline, double inFactor)
		{
			List<IntPoint> lList = new List<IntPoint>(inPolyline.Count);
			for (int i = 0; i < inPolyline.Count; i++)
				lList.Add(inPolyline[i].ToIntPoint(inFactor));
			return lList;
		}

		/// <summary>
		/// Scales by inFactor. FromIntPoint also multiplies, so undoing factor f needs 1/f: with f
		/// = 1000, (0.5, 2.25) becomes (500, 2250), and 0.001 brings it back.
		/// </summary>
		internal static IntPoint ToIntPoint(this Point2D inPoint, double inFactor)
		{
			return new IntPoint(inPoint.X * inFactor, inPoint.Y * inFactor);
		}

		internal static List<PolylineCurve2D> FromIntPoint(this List<List<IntPoint>> inList, double inFactor)
		{
			List<PolylineCurve2D> lPolygons = new List<PolylineCurve2D>(inList.Count);
			for (int i = 0; i < inList.Count; i++)
				lPolygons.Add(inList[i].FromIntPoint(inFactor));
			return lPolygons;
		}

		internal static PolylineCurve2D FromIntPoint(this List<IntPoint> inPolyline, double inFactor)
		{
			PolylineCurve2D lResult = new PolylineCurve2D(inPolyline.Count);
			for (int i = 0; i < inPolyline.Count; i++)
				lResult.Add(inPolyline[i].FromIntPoint(inFactor));
			return lResult;
		}

		internal static Point2D FromIntPoint(this IntPoint inPoint, double inFactor)
		{
			return new Point2D(inPoint.X * inFactor, inPoint.Y * inFactor);
		}

		/// <summary>
		/// For each segment properly crossed by inPoint11 to inPoint12, the crossing point is
		/// inserted between the segment's ends, and the return value is the number inserted.
		/// Crossings that coincide with an existing vertex are skipped.
		/// </summary>
		public static int AddIntersections(this PolylineCurve2D inPolyline, Point2D inPoint11, Point2D inPoint12)
		{
			int lCount = 0;
			// Count is re-read on every pass because inserts make the polyline grow.
			for (int i = 0; i < inPolyline.Count - 1; i++)
			{
				Point2D lPoint21 = inPolyline[i + 0];
				Point2D lPoint22 = inPolyline[i + 1];
				Point2D lIntersection;
				if (Intersections.TryFindIntersection(inPoint11, inPoint12, lPoint21, lPoint22, out lIntersection) == Intersections.Result.Segments)
				{
					if (lIntersection.CoincidesWith(lPoint21) || lIntersection.CoincidesWith(lPoint22))
						continue;

					inPolyline.Insert(i + 1, lIntersection);
					lCount++;
					// Together with the loop increment, this jumps past the inserted point and the
					// rest of the split segment to the next original segment.
					i++;
				}
			}
			// A periodic polyline also has a closing segment from the last point to the first. Its
			// crossing is appended at the end, which places it between those two points.
			if (inPolyline.IsPeriodic)
			{
				Point2D lPoint21 = inPolyline[inPolyline.Count - 1];
				Point2D lPoint22 = inPolyline[0];
				Point2D lIntersection;
				if (Intersections.TryFindIntersection(inPoint11, inPoint12, lPoint21, lPoint22, out lIntersection) == Intersections.Result.Segments)
				{
					if (lIntersection.CoincidesWith(lPoint21) || lIntersection.CoincidesWith(lPoint22))
						return lCount;

					lCount++;
					inPolyline.Add(lIntersection);
				}
			}
			return lCount;
		}
	}
}
