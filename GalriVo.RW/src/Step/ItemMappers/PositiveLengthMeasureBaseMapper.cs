/*
 * Supplies POSITIVE_LENGTH_MEASURE as the only entity name, overriding the non-negative name from
 * its base; value handling is inherited unchanged.
 */
using GalriVo.RW.Express;
using System;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class PositiveLengthMeasureBaseMapper<TItem> : NonNegativeLengthMeasureBaseMapper<TItem> where TItem : class, new()
	{
		private static readonly string[] syntaxes = { "POSITIVE_LENGTH_MEASURE" };

		public override string[] GetSyntaxes()
		{
			return syntaxes;
		}

		protected override String GetSyntax(TItem inItem)
		{
			return syntaxes[0];
		}
	}
}
