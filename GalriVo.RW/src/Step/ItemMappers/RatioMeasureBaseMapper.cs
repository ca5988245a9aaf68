/*
 * Reads and writes RATIO_MEASURE items as a single real attribute after those of ItemMapper;
 * PositiveRatioMeasureBaseMapper reuses this and changes only the entity name.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class RatioMeasureBaseMapper<TItem> : ItemMapper<TItem> where TItem : class, new()
	{
		private static readonly string[] syntaxes = { "RATIO_MEASURE" };

		public override string[] GetSyntaxes()
		{
			return syntaxes;
		}

		protected override String GetSyntax(TItem inItem)
		{
			return syntaxes[0];
		}

		protected abstract void SetValue(TItem inItem, Double inValue);

		protected abstract Double GetValue(TItem inItem);

		protected override void Read(String inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref Int32 ioPos, Boolean inOnlySyntaxData)
		{
			base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

			// The real is taken from wherever the base left ioPos, and ioPos then moves past it,
			// so any further subclass attribute would start one slot later. Write emits the value
			// after the base syntaxes to keep that order.
			SetValue(inItem, inSyntaxList.Values[ioPos].GetRealValue());
			++ioPos;
		}

		protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
		{
			foreach (Syntax syntax in base.Write(writer, inItem)) yield return syntax;

			yield return writer.GetRealSyntax(GetValue(inItem));
		}
	}
}
