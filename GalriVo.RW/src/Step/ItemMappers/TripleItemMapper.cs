using System.Collections.Generic;
using System.Linq;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
	/// <summary>
	/// Shared mapper for items made of a name followed by a list of up to three real numbers.
	/// </summary>
	public abstract class TripleItemMapper<TItem> : RepresentationItemMapper<TItem> where TItem : class, new()
	{
		/// <summary>
		/// Fewest values the list may hold; the maximum is always 3.
		/// </summary>
		protected abstract int MinimumValueCount { get; }

		protected abstract void SetValues(TItem inItem, double inX, double inY, double inZ);

		protected abstract double GetX(TItem inItem);

		protected abstract double GetY(TItem inItem);

		protected abstract double GetZ(TItem inItem);

		/// <summary>
		/// Number of values the item holds, from MinimumValueCount to 3.
		/// </summary>
		protected virtual int GetValueCount(TItem inItem) => 3;

		/// <summary>
		/// Called after SetValues with the number of values read.
		/// </summary>
		protected virtual void SetValueCount(TItem inItem, int inValueCount)
		{
		}

		/// <inheritdoc />
		protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
		{
			base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

			// The coordinates form one nested list after the inherited fields, so they use a
			// single position.
			var valueList = inSyntaxList.Values[ioPos++].GetValueList();
			valueList.AssertListCount(MinimumValueCount, 3);

			// Values beyond the list's length fall back to a default, so a two-value list yields a
			// Z from that default.
			var x = valueList.GetRealValueOrDefault(0);
			var y = valueList.GetRealValueOrDefault(1);
			var z = valueList.GetRealValueOrDefault(2);
			SetValues(inItem, x, y, z);
			SetValueCount(inItem, valueList.Values.Count);
		}

		/// <inheritdoc />
		protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
		{
			foreach (var syntax in base.Write(writer, inItem))
				yield return syntax;

			// Writes as many values as the item holds, so a two-value item is written back with two.
			yield return new SyntaxList(new Syntax[] { writer.GetRealSyntax(GetX(inItem)), writer.GetRealSyntax(GetY(inItem)), writer.GetRealSyntax(GetZ(inItem)) }.Take(GetValueCount(inItem)));
		}
	}
}
