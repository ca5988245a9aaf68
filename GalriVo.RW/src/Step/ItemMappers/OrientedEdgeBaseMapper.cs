/*
 * Maps a STEP ORIENTED_EDGE entity, adding an edge reference and a boolean orientation after the
 * two vertex parameters handled by EdgeMapper. Each method calls the base first, then handles the
 * edge element before the orientation, which keeps Read and Write in one order.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class OrientedEdgeBaseMapper<TItem, TVertex, TEdge> : EdgeMapper<TItem, TVertex>
		where TItem : class, new()
		where TVertex : class
		where TEdge : class
	{
		protected abstract void SetEdgeElement(TItem inItem, TEdge inEdgeElement);
		protected abstract void SetOrientation(TItem inItem, bool inOrientation);

		protected abstract TEdge GetEdgeElement(TItem inItem);
		protected abstract bool GetOrientation(TItem inItem);

		private static readonly string[] syntaxes = {
			"ORIENTED_EDGE",
		};
		public override string[] GetSyntaxes()
		{
			return syntaxes;
		}

		protected override string GetSyntax(TItem inItem)
		{
			return syntaxes[0];
		}

		protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
		{
			base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
			// The edge element is bound through the binder and cast to TEdge in the callback.
			inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => 
				{ SetEdgeElement(inItem, b.Cast<TEdge>(v, s)); });
			ioPos++;
			// The orientation is a literal boolean taken directly from the next value.
			SetOrientation(inItem, inSyntaxList.Values[ioPos].GetBooleanValue());
			ioPos++;
		}

		protected override IEnumerable<object> GetReferencedItems(TItem inItem)
		{
			foreach (var i in base.GetReferencedItems(inItem))
				yield return i;
			// Only the edge is listed, because the orientation flag is not an item.
			yield return GetEdgeElement(inItem);
		}

		protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
		{
			foreach (var s in base.Write(writer, inItem))
				yield return s;
			yield return writer.GetReferenceSyntax<TEdge>(GetEdgeElement(inItem));
			yield return writer.GetBooleanSyntax(GetOrientation(inItem));
		}
	}
}
