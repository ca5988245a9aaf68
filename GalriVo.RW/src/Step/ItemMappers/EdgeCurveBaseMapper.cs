/*
 * Maps a STEP EDGE_CURVE entity, reading and writing a curve reference and a boolean same-sense
 * flag after the start and end vertices handled by EdgeMapper. Each of Read, Write and
 * GetReferencedItems runs the base step first. The parameter sequence is therefore base fields,
 * then vertices, then geometry, then the flag.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class EdgeCurveBaseMapper<TItem, TVertex, TCurve> : EdgeMapper<TItem, TVertex>
		where TItem : class, new()
		where TVertex : class
		where TCurve : class
	{
		protected abstract void SetEdgeGeometry(TItem inItem, TCurve inEdgeGeometry);
		protected abstract void SetSameSense(TItem inItem, bool inSameSense);

		protected abstract TCurve GetEdgeGeometry(TItem inItem);
		protected abstract bool GetSameSense(TItem inItem);

		private static readonly string[] syntaxes = {
			"EDGE_CURVE",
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
			// The geometry is a reference resolved through the binder; the callback casts it to
			// TCurve before storing it.
			inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => 
				{ SetEdgeGeometry(inItem, b.Cast<TCurve>(v, s)); });
			ioPos++;
			// The flag is a plain boolean value and needs no binding.
			SetSameSense(inItem, inSyntaxList.Values[ioPos].GetBooleanValue());
			ioPos++;
		}

		protected override IEnumerable<object> GetReferencedItems(TItem inItem)
		{
			foreach (var i in base.GetReferencedItems(inItem))
				yield return i;
			// Only the curve is listed, because the boolean flag is not an item.
			yield return GetEdgeGeometry(inItem);
		}

		protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
		{
			foreach (var s in base.Write(writer, inItem))
				yield return s;
			yield return writer.GetReferenceSyntax<TCurve>(GetEdgeGeometry(inItem));
			yield return writer.GetBooleanSyntax(GetSameSense(inItem));
		}
	}
}
