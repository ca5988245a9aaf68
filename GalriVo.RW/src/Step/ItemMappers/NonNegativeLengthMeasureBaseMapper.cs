/*
 * Supplies NON_NEGATIVE_LENGTH_MEASURE as the only entity name, overriding the name from
 * LengthMeasureBaseMapper, while reading and writing the value stay inherited.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class NonNegativeLengthMeasureBaseMapper<TItem> : LengthMeasureBaseMapper<TItem> where TItem : class, new()
	{
		private static readonly string[] syntaxes = { "NON_NEGATIVE_LENGTH_MEASURE" };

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
