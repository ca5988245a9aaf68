/*
 * Supplies PRE_DEFINED_ITEM as the only entity name on top of NamedItemMapper, which handles the
 * name attribute through subclass accessors.
 */
using GalriVo.RW.Express;
using System;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class PreDefinedItemBaseMapper<TItem> : NamedItemMapper<TItem> where TItem : class, new()
	{
		private static readonly string[] syntaxes = { "PRE_DEFINED_ITEM" };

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
