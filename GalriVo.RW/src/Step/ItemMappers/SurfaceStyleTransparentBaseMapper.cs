/*
 * Maps the SURFACE_STYLE_TRANSPARENT entity. It adds one real-number attribute, the transparency,
 * after the base ItemMapper's attributes. Read and Write handle that value in the same position.
 * No references are added, because the attribute is a plain number.
 */
using System.Collections.Generic;

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class SurfaceStyleTransparentBaseMapper<TItem> :
		ItemMapper<TItem>
		where TItem : class, new()
	{
		protected abstract void SetTransparency(TItem inItem, double inTransparency);

		protected abstract double GetTransparency(TItem inItem);

		#region ItemMapper

		public override string[] GetSyntaxes() => syntaxes;
		private static readonly string[] syntaxes = new[] { "SURFACE_STYLE_TRANSPARENT" };

		protected override string GetSyntax(TItem inItem) => syntaxes[0];

		protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
		{
			// The base reads first, and the transparency follows at the ioPos it leaves.
			base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

			// Read as a real and stored as it is, with no range check here.
			SetTransparency(inItem, inSyntaxList.Values[ioPos].GetRealValue());
			ioPos++;
		}

		protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
		{
			foreach (var item in base.Write(writer, inItem))
				yield return item;

			// Emitted after the base syntaxes, matching the order Read uses.
			yield return writer.GetRealSyntax(GetTransparency(inItem));
		}

		#endregion
	}
}
