/*
 * Supplies DRAUGHTING_PRE_DEFINED_CURVE_FONT as the only entity name, replacing the
 * PRE_DEFINED_CURVE_FONT name of its base, while reading and writing stay inherited.
 */
using GalriVo.RW.Express;
using System;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class DraughtingPreDefinedCurveFontBaseMapper<TItem> : PreDefinedCurveFontBaseMapper<TItem>
		where TItem : class, new()
	{
		private static readonly string[] syntaxes = { "DRAUGHTING_PRE_DEFINED_CURVE_FONT" };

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
