/*
 * Reads and writes PARAMETER_VALUE items as one real attribute following those of ItemMapper, with
 * the subclass deciding how the value is stored.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class ParameterValueBaseMapper<TItem> : ItemMapper<TItem> where TItem : class, new()
	{
		private static readonly string[] syntaxes = { "PARAMETER_VALUE" };

		public override string[] GetSyntaxes()
		{
			return syntaxes;
		}

		protected override String GetSyntax(TItem inItem)
		{
			return syntaxes[0];
		}

		protected abstract void SetValue(TItem inItem, Double inValue);

		protected abstract Double GetValue(TItem inItem);

		protected override void Read(String inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref Int32 ioPos, Boolean inOnlySyntaxData)
		{
			base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

			// The base attributes are consumed first, so the real comes from the position they
			// leave: with ioPos at 2 after the base, Values[2] is read and ioPos becomes 3. Write
			// emits the value in the same place.
			SetValue(inItem, inSyntaxList.Values[ioPos].GetRealValue());
			++ioPos;
		}

		protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
		{
			foreach (Syntax syntax in base.Write(writer, inItem)) yield return syntax;

			yield return writer.GetRealSyntax(GetValue(inItem));
		}
	}
}
