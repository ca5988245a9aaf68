/*
 * Reads and writes CURVE_BOUNDED_SURFACE entities: a basis surface reference, a list of boundary
 * curve references and an implicit-outer flag, placed after the attributes that
 * BoundedSurfaceMapper handles. Read defers to the base and then, through ReadSyntax, consumes
 * three consecutive positions of the syntax list, while GetReferencedItems and Write emit the same
 * attributes in the same order. Reference values are filled in through binder callbacks, and each
 * boundary is written by index into a list that was stored on the item beforehand. The generic
 * CurveBoundedSurfaceMapper maps onto CurveBoundedSurface, and the non-generic one fixes the
 * segment type.
 */
using GalriVo.Base.Extensions;
using GalriVo.RW.Step.Items;
using System;
using System.Collections.Generic;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class CurveBoundedSurfaceBaseMapper<TItem, TSurface, TBoundaryCurve> : BoundedSurfaceMapper<TItem>
	   where TItem : class, new()
	   where TSurface : class
	   where TBoundaryCurve : class
	{
		private static readonly string[] syntaxes = new string[] { "CURVE_BOUNDED_SURFACE" };

		protected abstract void SetBasisSurface(TItem inItem, TSurface inBasisSurface);

		protected abstract void SetBoundariesList(TItem inItem, List<TBoundaryCurve> inBoundariesList);

		protected abstract void SetBoundaries(TItem inItem, int inIndix, TBoundaryCurve inBoundaries);

		protected abstract void SetImplicitOuter(TItem inItem, bool inImplicitOuter);

		protected abstract TSurface GetBasisSurface(TItem inItem);

		protected abstract List<TBoundaryCurve> GetBoundaries(TItem inItem);

		protected abstract bool GetImplicitOuter(TItem inItem);

		public override string[] GetSyntaxes()
		{
			return syntaxes;
		}

		protected override string GetSyntax(TItem inItem)
		{
			return syntaxes[0];
		}

		protected override void Read(string inSyntax, RW.Express.Syntaxes.IBinder inBinder, RW.Express.Syntaxes.SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
		{
			base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

			// When only one syntax's own data is wanted and inSyntax names a different syntax,
			// this level's attributes are left unread and ioPos stays where the base left it.
			if (inOnlySyntaxData && !string.Equals(inSyntax, syntaxes[0], StringComparison.Ordinal))
				return;
			ReadSyntax(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos);
		}

		/// <summary>
		/// Consumes exactly three positions. For example, entering with ioPos 1, the surface is at
		/// 1, the boundary list at 2 and the flag at 3, which leaves ioPos at 4.
		/// </summary>
		private void ReadSyntax(string inSyntax, RW.Express.Syntaxes.IBinder inBinder, RW.Express.Syntaxes.SyntaxList inSyntaxList, TItem inItem, ref int ioPos)
		{
			inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetBasisSurface(inItem, b.Cast<TSurface>(v, s)));
			ioPos++;

			RW.Express.Syntaxes.SyntaxList boundariesSyntax = inSyntaxList.Values[ioPos].GetValueList();
			ioPos++;
			List<TBoundaryCurve> boundaries = ListExtensions.NewList<TBoundaryCurve>(boundariesSyntax.Values.Count);
			// The list is stored on the item before binding because SetBoundaries writes into the
			// item's list by index, so the list must already hold one slot per boundary.
			SetBoundariesList(inItem, boundaries);
			for (int i = 0; i < boundariesSyntax.Values.Count; i++)
			{
				// Each callback gets its own copy of the index. The for variable is shared across
				// iterations, so a callback that runs after the loop would otherwise see the final
				// count.
				int value = i;
				inBinder.BindValue(boundariesSyntax.Values[value], (b, v, s) => SetBoundaries(inItem, value, b.Cast<TBoundaryCurve>(v, s)));
			}

			SetImplicitOuter(inItem, inSyntaxList.Values[ioPos].GetBooleanValue());
			ioPos++;
		}

		protected override IEnumerable<object> GetReferencedItems(TItem inItem)
		{
			foreach (object item in base.GetReferencedItems(inItem))
				yield return item;
			yield return GetBasisSurface(inItem);
			foreach (TBoundaryCurve item in GetBoundaries(inItem))
				yield return item;
		}

		protected override IEnumerable<RW.Express.Syntaxes.Syntax> Write(RW.Express.IExpressWriter writer, TItem inItem)
		{
			foreach (RW.Express.Syntaxes.Syntax syntax in base.Write(writer, inItem))
				yield return syntax;

			yield return writer.GetReferenceSyntax<TSurface>(GetBasisSurface(inItem));
			yield return writer.GetReferenceListSyntax<TBoundaryCurve>(GetBoundaries(inItem));
			// Written with the logical syntax, while Read takes it back as a boolean value.
			yield return writer.GeLogicalSyntax(GetImplicitOuter(inItem));
		}
	}

	internal class CurveBoundedSurfaceMapper : CurveBoundedSurfaceMapper<CompositeCurveSegment<TransitionCode, Curve>>
	{
	}

	public class CurveBoundedSurfaceMapper<TCompositeCurveSegment> : CurveBoundedSurfaceBaseMapper<CurveBoundedSurface<TCompositeCurveSegment>, Surface, BoundaryCurve<TCompositeCurveSegment>>
		where TCompositeCurveSegment : class
	{
		protected override void SetName(CurveBoundedSurface<TCompositeCurveSegment> inItem, string inName)
		{
			inItem.Name = inName;
		}

		protected override void SetBasisSurface(CurveBoundedSurface<TCompositeCurveSegment> inItem, Surface inBasisSurface)
		{
			inItem.BasisSurface = inBasisSurface;
		}

		protected override void SetBoundariesList(CurveBoundedSurface<TCompositeCurveSegment> inItem, List<BoundaryCurve<TCompositeCurveSegment>> inBoundariesList)
		{
			inItem.Boundaries = inBoundariesList;
		}

		protected override void SetBoundaries(CurveBoundedSurface<TCompositeCurveSegment> inItem, int inIndix, BoundaryCurve<TCompositeCurveSegment> inBoundaries)
		{
			inItem.Boundaries[inIndix] = inBoundaries;
		}

		protected override void SetImplicitOuter(CurveBoundedSurface<TCompositeCurveSegment> inItem, bool inImplicitOuter)
		{
			inItem.ImplicitOuter = inImplicitOuter;
		}

		protected override string GetName(CurveBoundedSurface<TCompositeCurveSegment> inItem)
		{
			return inItem.Name;
		}

		protected override Surface GetBasisSurface(CurveBoundedSurface<TCompositeCurveSegment> inItem)
		{
			return inItem.BasisSurface;
		}

		protected override List<BoundaryCurve<TCompositeCurveSegment>> GetBoundaries(CurveBoundedSurface<TCompositeCurveSegment> inItem)
		{
			return inItem.Boundaries;
		}

		protected override bool GetImplicitOuter(CurveBoundedSurface<TCompositeCurveSegment> inItem)
		{
			return inItem.ImplicitOuter;
		}
	}
}
