/*
 * Maps a STEP CIRCLE entity to and from a TItem. It adds two parameters after those handled by
 * ConicMapper: a placement reference and a real radius. Subclasses supply the four accessors.
 * Read, Write and GetReferencedItems each run the base step first, so the parameter order is base
 * parameters, then position, then radius.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class CircleBaseMapper<TItem, TAxis2Placement> : ConicMapper<TItem>
		where TItem : class, new()
		where TAxis2Placement : class
	{
		protected abstract void SetPosition(TItem inItem, TAxis2Placement inPosition);

		protected abstract void SetRadius(TItem inItem, double inRadius);

		protected abstract TAxis2Placement GetPosition(TItem inItem);
		protected abstract double GetRadius(TItem inItem);

		private static readonly string[] syntaxes = {
			"CIRCLE",
		};
		public override string[] GetSyntaxes()
		{
			return syntaxes;
		}

		protected override string GetSyntax(TItem inItem)
		{
			return syntaxes[0];
		}

		protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
		{
			base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
			// The placement is a reference, so it goes through the binder instead of being set
			// here directly; SetPosition runs inside the callback with the bound value cast to
			// TAxis2Placement.
			inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => 
				{ SetPosition(inItem, b.Cast<TAxis2Placement>(v, s)); });
			ioPos++;
			// The radius is a literal real, so it is read straight from the next value with no
			// binding.
			SetRadius(inItem, inSyntaxList.Values[ioPos].GetRealValue());
			ioPos++;
		}

		protected override IEnumerable<object> GetReferencedItems(TItem inItem)
		{
			foreach (var i in base.GetReferencedItems(inItem))
				yield return i;
			yield return GetPosition(inItem);
		}

		protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
		{
			foreach (var s in base.Write(writer, inItem))
				yield return s;
			// The emit order must match Read, reference before radius; otherwise a written file
			// would read back with the two fields swapped.
			yield return writer.GetReferenceSyntax<TAxis2Placement>(GetPosition(inItem));
			yield return writer.GetRealSyntax(GetRadius(inItem));
		}
	}
}
