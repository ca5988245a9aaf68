/*
 * Reads and writes the three CURVE_STYLE attributes after those of NamedItemMapper, and leaves
 * storage to abstract getters and setters that a subclass binds to its item type. Read,
 * GetReferencedItems and Write all handle font, width and colour in that same order, so the list
 * positions Read consumes match the syntaxes Write emits.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class CurveStyleBaseMapper<TItem, TCurveFontOrScaledCurveFontSelect, TSizeSelect, TColour> : NamedItemMapper<TItem>
		where TItem : class, new()
		where TCurveFontOrScaledCurveFontSelect : class
		where TSizeSelect : class
		where TColour : class
	{
		private static readonly String[] syntaxes = { "CURVE_STYLE" };

		public override String[] GetSyntaxes()
		{
			return syntaxes;
		}

		protected override String GetSyntax(TItem inItem)
		{
			return syntaxes[0];
		}

		protected abstract void SetCurveFont(TItem inItem, TCurveFontOrScaledCurveFontSelect inCurveFont);

		protected abstract void SetCurveWidth(TItem inItem, TSizeSelect inCurveWidth);

		protected abstract void SetCurveColour(TItem inItem, TColour inCurveColour);

		protected abstract TCurveFontOrScaledCurveFontSelect GetCurveFont(TItem inItem);

		protected abstract TSizeSelect GetCurveWidth(TItem inItem);

		protected abstract TColour GetCurveColour(TItem inItem);

		/// <summary>
		/// Base attributes are read first; ioPos then points at the curve font and moves on by one
		/// after each of the three values.
		/// </summary>
		protected override void Read(String inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref Int32 ioPos, Boolean inOnlySyntaxData)
		{
			base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

			inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetCurveFont(inItem, b.Cast<TCurveFontOrScaledCurveFontSelect>(v, s)));
			++ioPos;

			Syntax curveWidthSyntax = inSyntaxList.Values[ioPos];
			// A width given as a string is parsed on the spot into a TSizeSelect and set directly;
			// any other syntax goes through the binder, as the font and colour do.
			if(curveWidthSyntax.SyntaxType == SyntaxType.String)
			{
				TSizeSelect sizeSelect = ExpressFile.ReadSingleSyntax<TSizeSelect>(curveWidthSyntax.GetStringValue(), inBinder);
				SetCurveWidth(inItem, sizeSelect);
			}
			else inBinder.BindValue(curveWidthSyntax, (b, v, s) => SetCurveWidth(inItem, b.Cast<TSizeSelect>(v, s)));
			++ioPos;

			inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetCurveColour(inItem, b.Cast<TColour>(v, s)));
			++ioPos;
		}

		/// <summary>
		/// Adds font, width and colour after the base's referenced items.
		/// </summary>
		protected override IEnumerable<Object> GetReferencedItems(TItem inItem)
		{
			foreach (Object referencedItem in base.GetReferencedItems(inItem)) yield return referencedItem;

			yield return GetCurveFont(inItem);
			yield return GetCurveWidth(inItem);
			yield return GetCurveColour(inItem);
		}

		/// <summary>
		/// Emits the base syntaxes, then one reference syntax each for font, width and colour, in
		/// the order Read consumes them.
		/// </summary>
		protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
		{
			foreach (Syntax syntax in base.Write(writer, inItem)) yield return syntax;

			yield return writer.GetReferenceSyntax<TCurveFontOrScaledCurveFontSelect>(GetCurveFont(inItem));
			yield return writer.GetReferenceSyntax<TSizeSelect>(GetCurveWidth(inItem));
			yield return writer.GetReferenceSyntax<TColour>(GetCurveColour(inItem));
		}
	}
}
