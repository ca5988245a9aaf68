/*
 * Base for mappers of records whose own data begins with a name string. Read consumes one string
 * after the inherited fields, and Write emits it in the same slot; derived mappers such as the
 * triple mapper add their values after it. When only syntax data is requested, the name is read
 * only for a record whose syntax is exactly REPRESENTATION_ITEM.
 */
using System;
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class RepresentationItemMapper<TItem> : ItemMapper<TItem> where TItem : class, new()
	{
		private static readonly string[] syntaxes = new[] { "REPRESENTATION_ITEM" };

		protected abstract void SetName(TItem inItem, string inName);

		protected abstract string GetName(TItem inItem);

		/// <inheritdoc />
		public override string[] GetSyntaxes() => syntaxes;

		/// <inheritdoc />
		protected override string GetSyntax(TItem inItem) => syntaxes[0];

		/// <inheritdoc />
		protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
		{
			base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

			// The comparison is ordinal and case-sensitive. With inOnlySyntaxData set, a syntax
			// such as CARTESIAN_POINT returns here without reading the name, leaving ioPos where
			// the base read left it.
			if (inOnlySyntaxData && !string.Equals(inSyntax, syntaxes[0], StringComparison.Ordinal))
				return;

			ReadSyntax(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos);
		}

		private void ReadSyntax(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos)
		{
			// Consumes exactly one entry as a string and advances ioPos past it.
			SetName(inItem, inSyntaxList.Values[ioPos++].GetStringValue());
		}

		/// <inheritdoc />
		protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
		{
			foreach (var syntax in base.Write(writer, inItem))
				yield return syntax;

			yield return writer.GetStringSyntax(GetName(inItem));
		}

		/// <inheritdoc />
		protected override IEnumerable<Syntax> WriteSyntax(IExpressWriter writer, TItem inItem)
		{
			// Emits only the name, without the inherited values that Write puts first.
			yield return writer.GetStringSyntax(GetName(inItem));
		}
	}
}
