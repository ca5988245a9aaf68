/*
 * Adds to a topological item mapper one parameter holding a list of face bound references. Read
 * attaches a list sized to the parsed entries to the item, then binds each entry so its callback
 * stores the bound at its own index. Write emits the list as one reference list, and
 * GetReferencedItems yields each bound.
 */
using System.Collections.Generic;
using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class FaceMapper<TItem, TFaceBound> : TopologicalRepresentationItemMapper<TItem>
		where TItem : class, new()
		where TFaceBound : class
	{
		protected abstract void SetBounds(TItem inItem, List<TFaceBound> inBounds);
		protected abstract void SetBound(TItem inItem, int inIndix, TFaceBound inBound);

		protected abstract List<TFaceBound> GetBounds(TItem inItem);

		protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
		{
			base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
			var boundsSyntaxList = inSyntaxList.Values[ioPos].GetValueList();
			ioPos++;
			var bounds = ListExtensions.NewList<TFaceBound>(boundsSyntaxList.Values.Count);
			SetBounds(inItem, bounds);
			// Each callback gets its own index from ii. An empty list leaves the item with an
			// empty bound list and registers no callbacks.
			for (var i = 0; i < boundsSyntaxList.Values.Count; i++)
			{
				var ii = i;
				inBinder.BindValue(boundsSyntaxList.Values[ii], (b, v, s) => 
					{ SetBound(inItem, ii, b.Cast<TFaceBound>(v, s)); });
			}
		}

		protected override IEnumerable<object> GetReferencedItems(TItem inItem)
		{
			foreach (var i in base.GetReferencedItems(inItem))
				yield return i;
			foreach (var c in GetBounds(inItem))
				yield return c;
		}

		protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
		{
			foreach (var s in base.Write(writer, inItem))
				yield return s;
			yield return writer.GetReferenceListSyntax<TFaceBound>(GetBounds(inItem));
		}
	}
}
