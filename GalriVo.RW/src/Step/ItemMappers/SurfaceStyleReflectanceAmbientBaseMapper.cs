/*
 * Maps the SURFACE_STYLE_REFLECTANCE_AMBIENT entity. It adds one real-number attribute, the
 * ambient reflectance, after whatever the base ItemMapper reads and writes. Read and Write handle
 * that single value in the same position. There is no GetReferencedItems override, because the
 * attribute is a number and not a reference to another item.
 */
using System.Collections.Generic;

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class SurfaceStyleReflectanceAmbientBaseMapper<TItem> :
		ItemMapper<TItem>
		where TItem : class, new()
	{
		protected abstract void SetAmbientReflectance(TItem inItem, double inAmbientReflectance);

		protected abstract double GetAmbientReflectance(TItem inItem);

		#region ItemMapper

		public override string[] GetSyntaxes() => syntaxes;
		private static readonly string[] syntaxes = new[] { "SURFACE_STYLE_REFLECTANCE_AMBIENT" };

		protected override string GetSyntax(TItem inItem) => syntaxes[0];

		protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
		{
			// The base goes first, leaving ioPos at the reflectance value.
			base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

			// The value is read as a real and stored without any range check.
			SetAmbientReflectance(inItem, inSyntaxList.Values[ioPos].GetRealValue());
			ioPos++;
		}

		protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
		{
			foreach (var item in base.Write(writer, inItem))
				yield return item;

			// Emitted after the base syntaxes, in the position Read expects.
			yield return writer.GetRealSyntax(GetAmbientReflectance(inItem));
		}

		#endregion
	}
}
