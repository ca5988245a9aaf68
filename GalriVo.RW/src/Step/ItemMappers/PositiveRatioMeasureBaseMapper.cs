/*
 * Supplies POSITIVE_RATIO_MEASURE as the only entity name over RatioMeasureBaseMapper, which still
 * reads and writes the single real value that subclasses store.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;
using System;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class PositiveRatioMeasureBaseMapper<TItem> : RatioMeasureBaseMapper<TItem> where TItem : class, new()
	{
		private static readonly string[] syntaxes = { "POSITIVE_RATIO_MEASURE" };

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
