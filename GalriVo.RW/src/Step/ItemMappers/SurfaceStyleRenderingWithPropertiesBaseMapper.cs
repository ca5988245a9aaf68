/*
 * Maps the SURFACE_STYLE_RENDERING_WITH_PROPERTIES entity by adding a list of rendering properties
 * to the surface style rendering mapping. Read lets the base consume the shading method and
 * colour, then reads the next value as a list. It creates a property list sized from that value,
 * attaches the list to the item, and binds each element to its index. Write emits the base
 * syntaxes and then one reference list. GetReferencedItems lists the colour and then every
 * property.
 */
using System.Collections.Generic;

using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class SurfaceStyleRenderingWithPropertiesBaseMapper<TItem, TShadingSurfaceMethod, TColour, TRenderingPropertiesSelect> :
		SurfaceStyleRenderingBaseMapper<TItem, TShadingSurfaceMethod, TColour>
		where TItem : class, new()
		where TShadingSurfaceMethod : struct
		where TColour : class
		where TRenderingPropertiesSelect : class
	{
		protected abstract void SetProperties(TItem inItem, List<TRenderingPropertiesSelect> inProperties);

		protected abstract void SetProperty(TItem inItem, int inIndix, TRenderingPropertiesSelect inProperty);

		protected abstract List<TRenderingPropertiesSelect> GetProperties(TItem inItem);

		#region ItemMapper

		public override string[] GetSyntaxes() => syntaxes;
		/// <summary>
		/// This array replaces the base mapper's entity name, because GetSyntaxes and GetSyntax are
		/// overridden again here.
		/// </summary>
		private static readonly string[] syntaxes = new[] { "SURFACE_STYLE_RENDERING_WITH_PROPERTIES" };

		protected override string GetSyntax(TItem inItem) => syntaxes[0];

		protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
		{
			// The base reads the rendering method and the colour, so ioPos arrives at the
			// properties list.
			base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

			var listSyntaxList = inSyntaxList.Values[ioPos].GetValueList();
			// The whole list takes up a single position, so ioPos moves forward by one however
			// many elements it holds.
			ioPos++;

			var propList = ListExtensions.NewList<TRenderingPropertiesSelect>(listSyntaxList.Values.Count);
			// The list is attached before any element is bound, because SetProperty writes into
			// this same list by index.
			SetProperties(inItem, propList);

			for (int i = 0; i < listSyntaxList.Values.Count; i++)
			{
				// A C# for loop shares one variable across all iterations. Copying it gives each
				// callback its own index; without the copy, callbacks run after the loop with
				// three elements would all see 3 and write out of range.
				int j = i;
				inBinder.BindValue(listSyntaxList.Values[j], (b, v, s) => SetProperty(inItem, j, b.Cast<TRenderingPropertiesSelect>(v, s)));
			}
		}

		protected override IEnumerable<object> GetReferencedItems(TItem inItem)
		{
			foreach (var item in base.GetReferencedItems(inItem))
				yield return item;

			// Every property is yielded, in list order, after the base references.
			foreach (var item in GetProperties(inItem))
				yield return item;
		}

		protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
		{
			foreach (var item in base.Write(writer, inItem))
				yield return item;

			// All properties are written as one reference list, which mirrors the single list
			// value Read consumes.
			yield return writer.GetReferenceListSyntax(GetProperties(inItem));
		}

		#endregion
	}
}
