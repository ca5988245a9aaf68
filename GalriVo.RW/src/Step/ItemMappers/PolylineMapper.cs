/*
 * Reads and writes POLYLINE entities, whose one extra attribute after those handled by
 * BoundedCurveMapper is a list of point references. Read takes the list from the next syntax
 * position, stores a pre-sized list on the item and binds each point into its slot.
 * GetReferencedItems yields the points after the base's references, and Write emits them as one
 * reference list. PolylineMapper<T> binds the accessors to Polyline, and the non-generic class
 * fixes the point type to CartesianPoint.
 */
using GalriVo.Base.Extensions;
using GalriVo.RW.Step.Items;
using System;
using System.Collections.Generic;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class PolylineBaseMapper<TItem, TCartesianPoint> : BoundedCurveMapper<TItem>
		where TItem : class, new()
		where TCartesianPoint : class
	{
		private static readonly string[] syntaxes = new string[] { "POLYLINE" };

		protected abstract void SetPoints(TItem inItem, List<TCartesianPoint> inSegments);

		protected abstract void SetPoint(TItem inItem, int inIndix, TCartesianPoint inSegment);

		protected abstract List<TCartesianPoint> GetPoints(TItem inItem);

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

			RW.Express.Syntaxes.SyntaxList pointsSyntax = inSyntaxList.Values[ioPos].GetValueList();
			// Only one position is consumed, holding the whole list; the individual points are
			// read from the nested list instead.
			ioPos++;
			List<TCartesianPoint> points = ListExtensions.NewList<TCartesianPoint>(pointsSyntax.Values.Count);
			// Stored before binding because SetPoint assigns by index into the item's list, so the
			// list must already have one slot per point, for example three slots for a list of
			// three references.
			SetPoints(inItem, points);
			for (int i = 0; i < pointsSyntax.Values.Count; i++)
			{
				// Copies the index so that each callback keeps its own value rather than the
				// shared loop variable.
				int value = i;
				inBinder.BindValue(pointsSyntax.Values[value], (b, v, s) => SetPoint(inItem, value, b.Cast<TCartesianPoint>(v, s)));
			}
		}

		protected override IEnumerable<object> GetReferencedItems(TItem inItem)
		{
			foreach (object item in base.GetReferencedItems(inItem))
				yield return item;
			foreach (TCartesianPoint item in GetPoints(inItem))
				yield return item;
		}

		protected override IEnumerable<RW.Express.Syntaxes.Syntax> Write(RW.Express.IExpressWriter writer, TItem inItem)
		{
			foreach (RW.Express.Syntaxes.Syntax syntax in base.Write(writer, inItem))
				yield return syntax;
			yield return writer.GetReferenceListSyntax<TCartesianPoint>(GetPoints(inItem));
		}
	}

	internal class PolylineMapper : PolylineMapper<CartesianPoint>
	{
	}

	public class PolylineMapper<TCartesianPoint> : PolylineBaseMapper<Polyline<TCartesianPoint>, TCartesianPoint>
		where TCartesianPoint : class
	{
		protected override void SetName(Polyline<TCartesianPoint> inItem, string inName)
		{
			inItem.Name = inName;
		}

		protected override void SetPoints(Polyline<TCartesianPoint> inItem, List<TCartesianPoint> inPoints)
		{
			inItem.Points = inPoints;
		}

		protected override void SetPoint(Polyline<TCartesianPoint> inItem, int inIndix, TCartesianPoint inPoint)
		{
			inItem.Points[inIndix] = inPoint;
		}

		protected override string GetName(Polyline<TCartesianPoint> inItem)
		{
			return inItem.Name;
		}

		protected override List<TCartesianPoint> GetPoints(Polyline<TCartesianPoint> inItem)
		{
			return inItem.Points;
		}
	}
}
