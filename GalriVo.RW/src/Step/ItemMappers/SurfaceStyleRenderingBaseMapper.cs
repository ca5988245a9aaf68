/*
 * Maps the SURFACE_STYLE_RENDERING entity as two attributes after the base ItemMapper: an optional
 * shading method and a reference to a colour. Read takes the enumeration value straight from the
 * syntax, then hands the colour to the binder. Write emits the two values in the same order.
 * GetReferencedItems adds the colour, which the derived properties mapper extends again.
 */
using System.Collections.Generic;

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class SurfaceStyleRenderingBaseMapper<TItem, TShadingSurfaceMethod, TColour> :
		ItemMapper<TItem>
		where TItem : class, new()
		where TShadingSurfaceMethod : struct
		where TColour : class
	{
		/// <summary>
		/// The method is nullable so that an absent value can be stored; TShadingSurfaceMethod is
		/// constrained to a struct so that T? is a Nullable.
		/// </summary>
		protected abstract void SetRenderingMethod(TItem inItem, TShadingSurfaceMethod? inRenderingMethod);

		protected abstract void SetSurfaceColour(TItem inItem, TColour inSurfaceColour);

		protected abstract TShadingSurfaceMethod? GetRenderingMethod(TItem inItem);

		protected abstract TColour GetSurfaceColour(TItem inItem);

		#region ItemMapper

		public override string[] GetSyntaxes() => syntaxes;
		private static readonly string[] syntaxes = new[] { "SURFACE_STYLE_RENDERING" };

		protected override string GetSyntax(TItem inItem) => syntaxes[0];

		protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
		{
			base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

			// The enumeration value is read as optional, and its nullable result goes straight to
			// the setter.
			SetRenderingMethod(inItem, inSyntaxList.Values[ioPos].GetOptionalEnumerationValue<TShadingSurfaceMethod>());
			ioPos++;

			// The colour is a reference, so it goes through the binder; the callback casts it to
			// TColour before storing it.
			inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetSurfaceColour(inItem, b.Cast<TColour>(v, s)));
			ioPos++;
		}

		protected override IEnumerable<object> GetReferencedItems(TItem inItem)
		{
			foreach (var item in base.GetReferencedItems(inItem))
				yield return item;

			// Only the colour is listed, because the rendering method is a value and not an item.
			yield return GetSurfaceColour(inItem);
		}

		protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
		{
			foreach (var item in base.Write(writer, inItem))
				yield return item;

			// An optional enumeration syntax is written from the nullable method. This lets a null
			// method round-trip through the same optional reader.
			yield return writer.GetOptionalEnumerationValueSyntax(GetRenderingMethod(inItem));
			yield return writer.GetReferenceSyntax(GetSurfaceColour(inItem));
		}

		#endregion
	}
}
