/*
 * Maps a STEP EDGE_LOOP entity whose one added parameter is a list of references to oriented
 * edges. Read first creates the item's edge list, then registers one binder callback per entry,
 * and each callback writes its own index. Write emits the whole list as one reference list, and
 * GetReferencedItems yields each edge.
 */
using System.Collections.Generic;
using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class EdgeLoopBaseMapper<TItem, TOrientedEdge> : LoopMapper<TItem>
		where TItem : class, new()
		where TOrientedEdge : class
	{
		protected abstract void SetEdges(TItem inItem, List<TOrientedEdge> inEdges);
		protected abstract void SetEdge(TItem inItem, int inIndix, TOrientedEdge inEdge);

		protected abstract List<TOrientedEdge> GetEdges(TItem inItem);
	
		private static readonly string[] syntaxes = {
			"EDGE_LOOP",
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
			// The whole list is one parameter, so ioPos moves by one however many edges it holds.
			var edgeSyntaxList = inSyntaxList.Values[ioPos].GetValueList();
			ioPos++;
			var edges = ListExtensions.NewList<TOrientedEdge>(edgeSyntaxList.Values.Count);
			// The list is attached before binding so every callback writes into the item's own
			// list. SetEdge assigns by index, so the list must already hold one slot per entry.
			SetEdges(inItem, edges);
			for (var i = 0; i < edgeSyntaxList.Values.Count; i++)
			{
				// The copy gives each callback its own index. With three edges the callbacks get
				// 0, 1 and 2; capturing i itself would make all of them see 3.
				var ii = i;
				inBinder.BindValue(edgeSyntaxList.Values[ii], (b, v, s) => 
					{ SetEdge(inItem, ii, b.Cast<TOrientedEdge>(v, s)); });
			}
		}

		protected override IEnumerable<object> GetReferencedItems(TItem inItem)
		{
			foreach (var i in base.GetReferencedItems(inItem))
				yield return i;
			foreach (var c in GetEdges(inItem))
				yield return c;
		}

		protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
		{
			foreach (var s in base.Write(writer, inItem))
				yield return s;
			yield return writer.GetReferenceListSyntax<TOrientedEdge>(GetEdges(inItem));
		}
	}
}
