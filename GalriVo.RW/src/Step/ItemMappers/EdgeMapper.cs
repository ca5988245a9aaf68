/*
 * Adds the start and end vertex parameters after those of TopologicalRepresentationItemMapper. The
 * EDGE_CURVE and ORIENTED_EDGE base mappers extend it and call these methods first, so their own
 * fields always follow the two vertices.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class EdgeMapper<TItem, TVertex> : TopologicalRepresentationItemMapper<TItem>
		where TItem : class, new()
		where TVertex : class
	{
		protected abstract void SetEdgeStart(TItem inItem, TVertex inEdgeStart);
		protected abstract void SetEdgeEnd(TItem inItem, TVertex inEdgeEnd);

		protected abstract TVertex GetEdgeStart(TItem inItem);
		protected abstract TVertex GetEdgeEnd(TItem inItem);

		protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
		{
			base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
			// Both vertices are references. Each is bound through its own callback and cast to
			// TVertex, and ioPos advances once per vertex.
			inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => 
				{ SetEdgeStart(inItem, b.Cast<TVertex>(v, s)); });
			ioPos++;
			inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => 
				{ SetEdgeEnd(inItem, b.Cast<TVertex>(v, s)); });
			ioPos++;
		}

		protected override IEnumerable<object> GetReferencedItems(TItem inItem)
		{
			foreach (var i in base.GetReferencedItems(inItem))
				yield return i;
			yield return GetEdgeStart(inItem);
			yield return GetEdgeEnd(inItem);
		}

		protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
		{
			foreach (var s in base.Write(writer, inItem))
				yield return s;
			// The vertices are written through GetItemSyntaxOrAuto rather than GetReferenceSyntax,
			// start before end to match Read.
			yield return writer.GetItemSyntaxOrAuto<TVertex>(GetEdgeStart(inItem));
			yield return writer.GetItemSyntaxOrAuto<TVertex>(GetEdgeEnd(inItem));
		}
	}
}
