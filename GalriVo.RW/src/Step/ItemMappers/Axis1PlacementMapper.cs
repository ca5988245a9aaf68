/*
 * Maps an AXIS1_PLACEMENT entity to and from an item that holds a location point and an axis
 * direction, on top of the placement attributes that PlacementMapper handles. Read,
 * GetReferencedItems and Write each let the base handle the earlier attributes first and then
 * append location and axis, so all three keep the same attribute order. Axis1PlacementMapper
 * supplies the getters and setters for the concrete Axis1Placement, CartesianPoint and Direction
 * types.
 */
using GalriVo.RW.Step.Items;
using System.Collections.Generic;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class Axis1PlacementBaseMapper<TItem, TCartesianPoint, TDirection> : PlacementMapper<TItem, TCartesianPoint>
		where TItem : class, new()
		where TCartesianPoint : class
		where TDirection : class
	{
		private static readonly string[] syntaxes = new string[] { "AXIS1_PLACEMENT" };

		protected abstract void SetAxis(TItem inItem, TDirection inAxis);

		protected abstract TDirection GetAxis(TItem inItem);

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

			// After the base read, ioPos points at the location reference. The setter runs through
			// the binder callback, which casts the bound value to the point type.
			inSyntaxList.Values[ioPos].GetReferenceValue(inBinder, (b, v, s) => SetLocation(inItem, b.Cast<TCartesianPoint>(v, s)));
			ioPos++;

			// The axis may be absent in the data, so the optional form is used and its result flag
			// is discarded. The position still advances by one either way.
			inSyntaxList.Values[ioPos].GetOptionalReferenceValue(inBinder, (b, v, s) => SetAxis(inItem, b.Cast<TDirection>(v, s)), out _);
			ioPos++;
		}

		protected override IEnumerable<object> GetReferencedItems(TItem inItem)
		{
			foreach (object item in base.GetReferencedItems(inItem))
				yield return item;
			yield return GetLocation(inItem);
			yield return GetAxis(inItem);
		}

		protected override IEnumerable<RW.Express.Syntaxes.Syntax> Write(RW.Express.IExpressWriter writer, TItem inItem)
		{
			foreach (RW.Express.Syntaxes.Syntax syntax in base.Write(writer, inItem))
				yield return syntax;
			yield return writer.GetReferenceSyntax<TCartesianPoint>(GetLocation(inItem));
			yield return writer.GetReferenceSyntax<TDirection>(GetAxis(inItem));
		}
	}

	internal class Axis1PlacementMapper : Axis1PlacementBaseMapper<Axis1Placement, CartesianPoint, Direction>
	{
		protected override void SetName(Axis1Placement inItem, string inName)
		{
			inItem.Name = inName;
		}

		protected override void SetLocation(Axis1Placement inItem, CartesianPoint inLocation)
		{
			inItem.Location = inLocation;
		}

		protected override void SetAxis(Axis1Placement inItem, Direction inAxis)
		{
			inItem.Axis = inAxis;
		}

		protected override string GetName(Axis1Placement inItem)
		{
			return inItem.Name;
		}

		protected override CartesianPoint GetLocation(Axis1Placement inItem)
		{
			return inItem.Location;
		}

		protected override Direction GetAxis(Axis1Placement inItem)
		{
			return inItem.Axis;
		}
	}
}
