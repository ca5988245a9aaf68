/*
 * Supplies only the OUTER_BOUNDARY_CURVE syntax name to the boundary curve mapping. Reading and
 * writing of the segments and the self-intersect flag come from BoundaryCurveBaseMapper, through
 * the accessors defined here. OuterBoundaryCurveMapper<T> binds those accessors to
 * OuterBoundaryCurve, and the non-generic class fixes the segment type to CompositeCurveSegment of
 * TransitionCode and Curve.
 */
using GalriVo.Base.Extensions;
using GalriVo.RW.Step.Items;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class OuterBoundaryCurveBaseMapper<TItem, TCompositeCurveSegment> : BoundaryCurveBaseMapper<TItem, TCompositeCurveSegment>
		where TItem : class, new()
		where TCompositeCurveSegment : class
	{
		private static readonly string[] syntaxes = new string[] { "OUTER_BOUNDARY_CURVE" };

		public override string[] GetSyntaxes()
		{
			return syntaxes;
		}

		protected override string GetSyntax(TItem inItem)
		{
			return syntaxes[0];
		}
	}

	internal class OuterBoundaryCurveMapper : OuterBoundaryCurveMapper<CompositeCurveSegment<TransitionCode, Curve>>
	{
	}

	public class OuterBoundaryCurveMapper<TCompositeCurveSegment> : OuterBoundaryCurveBaseMapper<OuterBoundaryCurve<TCompositeCurveSegment>, TCompositeCurveSegment>
		where TCompositeCurveSegment : class
	{
		protected override void SetName(OuterBoundaryCurve<TCompositeCurveSegment> inItem, string inName)
		{
			inItem.Name = inName;
		}

		protected override void SetSegments(OuterBoundaryCurve<TCompositeCurveSegment> inItem, List<TCompositeCurveSegment> inSegments)
		{
			inItem.Segments = inSegments;
		}

		/// <summary>
		/// Indexes into the list set by SetSegments, so that list must already be stored and must
		/// hold an entry at inIndix.
		/// </summary>
		protected override void SetSegment(OuterBoundaryCurve<TCompositeCurveSegment> inItem, int inIndix, TCompositeCurveSegment inSegment)
		{
			inItem.Segments[inIndix] = inSegment;
		}

		/// <summary>
		/// The flag is nullable, so an unset value is kept as null rather than false.
		/// </summary>
		protected override void SetSelfIntersect(OuterBoundaryCurve<TCompositeCurveSegment> inItem, bool? inSelfIntersect)
		{
			inItem.SelfIntersect = inSelfIntersect;
		}

		protected override string GetName(OuterBoundaryCurve<TCompositeCurveSegment> inItem)
		{
			return inItem.Name;
		}

		protected override List<TCompositeCurveSegment> GetSegments(OuterBoundaryCurve<TCompositeCurveSegment> inItem)
		{
			return inItem.Segments;
		}

		protected override bool? GetSelfIntersect(OuterBoundaryCurve<TCompositeCurveSegment> inItem)
		{
			return inItem.SelfIntersect;
		}
	}
}
