/*
 * Reads and writes the elements of a GEOMETRIC_SET as one list attribute after those of
 * GeometricRepresentationItemMapper. A subclass supplies the list getter and setters. Read
 * attaches a new list to the item first and then binds each element into its position, while Write
 * and GetReferencedItems walk the same list in order.
 */
using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class GeometricSetBaseMapper<TItem, TGeometricSetSelect> : GeometricRepresentationItemMapper<TItem>
		where TItem : class, new()
		where TGeometricSetSelect : class
	{
		protected abstract void SetElements(TItem inItem, List<TGeometricSetSelect> inElements);

		protected abstract void SetElement(TItem inItem, Int32 inIndix, TGeometricSetSelect inElement);

		protected abstract List<TGeometricSetSelect> GetElements(TItem inItem);

		private static readonly string[] syntaxes = { "GEOMETRIC_SET" };

		public override string[] GetSyntaxes()
		{
			return syntaxes;
		}

		protected override String GetSyntax(TItem inItem)
		{
			return syntaxes[0];
		}

		protected override void Read(String inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref Int32 ioPos, Boolean inOnlySyntaxData)
		{
			base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

			SyntaxList elementList = inSyntaxList.Values[ioPos].GetValueList();
			++ioPos;

			// The list is created from the element count and attached before any binding, because
			// SetElement stores into the item's list by index.
			List<TGeometricSetSelect> elements = ListExtensions.NewList<TGeometricSetSelect>(elementList.Values.Count);
			SetElements(inItem, elements);
			for(Int32 i = 0; i < elementList.Values.Count; i++)
			{
				// Copies i so that each callback keeps its own index; the for loop shares one
				// variable, and a callback that runs later would see its final value.
				Int32 indix = i;
				inBinder.BindValue(elementList.Values[indix], (b, v, s) => SetElement(inItem, indix, b.Cast<TGeometricSetSelect>(v, s)));
			}
		}

		protected override IEnumerable<Object> GetReferencedItems(TItem inItem)
		{
			foreach (Object item in base.GetReferencedItems(inItem)) yield return item;

			foreach (TGeometricSetSelect geometricSetSelect in GetElements(inItem))
				yield return geometricSetSelect;
		}

		protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
		{
			foreach (Syntax syntax in base.Write(writer, inItem)) yield return syntax;

			yield return writer.GetReferenceListSyntax<TGeometricSetSelect>(GetElements(inItem));
		}
	}
}
