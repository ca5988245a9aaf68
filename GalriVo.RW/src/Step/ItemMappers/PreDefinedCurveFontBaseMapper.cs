/*
 * Supplies PRE_DEFINED_CURVE_FONT as the only entity name, overriding PRE_DEFINED_ITEM from its
 * base; name handling stays inherited.
 */
using GalriVo.RW.Express;
using System;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class PreDefinedCurveFontBaseMapper<TItem> : PreDefinedItemBaseMapper<TItem>
		where TItem : class, new()
	{
		private static readonly string[] syntaxes = { "PRE_DEFINED_CURVE_FONT" };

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
