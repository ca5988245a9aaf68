/*
 * Maps the OVER_RIDING_STYLED_ITEM entity by adding one attribute to the styled item mapping: a
 * reference to the styled item whose style is overridden. Read lets the base consume its
 * attributes, then binds the next value. Write emits the base syntaxes and then that reference.
 * GetReferencedItems lists the overridden item after the base references, so it is reached along
 * with the styles and the styled item.
 */
using System.Collections.Generic;

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class OverRidingStyledItemBaseMapper<TItem, TStyledItem, TPresentationStyleAssignment, TRepresentationItem> :
		StyledItemBaseMapper<TItem, TPresentationStyleAssignment, TRepresentationItem>
		where TItem : class, new()
		where TStyledItem : class
		where TPresentationStyleAssignment : class
		where TRepresentationItem : class
	{
		protected abstract void SetOverRiddenStyle(TItem inItem, TStyledItem inOverRiddenStyle);

		protected abstract TStyledItem GetOverRiddenStyle(TItem inItem);

		#region ItemMapper

		public override string[] GetSyntaxes() => syntaxes;
		/// <summary>
		/// This entity name replaces the one the styled item base reports, because GetSyntaxes and
		/// GetSyntax are both overridden here.
		/// </summary>
		private static readonly string[] syntaxes = new[] { "OVER_RIDING_STYLED_ITEM" };

		protected override string GetSyntax(TItem inItem) => syntaxes[0];

		protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
		{
			// After the base reads its attributes, ioPos points at the overridden style reference.
			base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

			// Uses TryCast rather than the Cast used for the other references in these mappers.
			inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetOverRiddenStyle(inItem, b.TryCast<TStyledItem>(v, s)));
			ioPos++;
		}

		protected override IEnumerable<object> GetReferencedItems(TItem inItem)
		{
			foreach (var item in base.GetReferencedItems(inItem))
				yield return item;

			yield return GetOverRiddenStyle(inItem);
		}

		protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
		{
			foreach (var item in base.Write(writer, inItem))
				yield return item;

			// Written last, which matches the single value Read consumes after the base
			// attributes.
			yield return writer.GetReferenceSyntax(GetOverRiddenStyle(inItem));
		}

		#endregion
	}
}
