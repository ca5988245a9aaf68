/*
 * Names MASS_UNIT as the entity syntax for sub-items whose main item uses the NAMED_UNIT syntax.
 */
using GalriVo.RW.Express;
using System;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class MassUnitBaseMapper<TItem, TMainItem> : SubItemMapper<TItem, TMainItem>
		where TItem : class, new()
		where TMainItem : class
	{
		private static readonly string[] syntaxes = { "MASS_UNIT" };

		public override string[] GetSyntaxes()
		{
			return syntaxes;
		}

		protected override String GetSyntax(TItem inItem)
		{
			return syntaxes[0];
		}

		/// <summary>
		/// Returns NAMED_UNIT for any item and ignores the argument.
		/// </summary>
		public override String GetMainSyntax(Object inItem)
		{
			return "NAMED_UNIT";
		}
	}
}
