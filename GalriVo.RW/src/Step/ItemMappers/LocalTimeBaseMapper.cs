/*
 * Reads and writes a LOCAL_TIME record. After the inherited fields, it reads hour and minute as
 * integers, seconds as a real number and a reference to the zone offset item, and writes the same
 * four values in the same order. Subclasses supply typed accessors. The zone is assigned through a
 * binder callback rather than directly, and it is also reported among the item's referenced items.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
	/// <summary>
	/// The zone type only has to be a class because it is never created here; it is obtained by
	/// casting a bound reference.
	/// </summary>
	public abstract class LocalTimeBaseMapper<TItem, TCoordinatedUniversalTimeOffset> : ItemMapper<TItem> where TItem : class, new() where TCoordinatedUniversalTimeOffset : class
	{
		private static readonly string[] syntaxes = new[] { "LOCAL_TIME" };

		protected abstract void SetHourComponent(TItem inItem, int inHourComponent);

		protected abstract void SetMinuteComponent(TItem inItem, int inMinuteComponent);

		protected abstract void SetSecondComponent(TItem inItem, double inSecondComponent);

		protected abstract void SetZone(TItem inItem, TCoordinatedUniversalTimeOffset inZone);

		protected abstract int GetHourComponent(TItem inItem);

		protected abstract int GetMinuteComponent(TItem inItem);

		protected abstract double GetSecondComponent(TItem inItem);

		protected abstract TCoordinatedUniversalTimeOffset GetZone(TItem inItem);

		/// <inheritdoc />
		public override string[] GetSyntaxes() => syntaxes;

		/// <inheritdoc />
		protected override string GetSyntax(TItem inItem) => syntaxes[0];

		/// <inheritdoc />
		protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
		{
			base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

			// ioPos advances once per value, so these reads consume four consecutive entries. For
			// example, if the base read leaves ioPos at 1, hour comes from entry 1, the zone
			// reference from entry 4, and ioPos ends at 5.
			SetHourComponent(inItem, inSyntaxList.Values[ioPos++].GetIntegerValue());
			SetMinuteComponent(inItem, inSyntaxList.Values[ioPos++].GetIntegerValue());
			SetSecondComponent(inItem, inSyntaxList.Values[ioPos++].GetRealValue());
			// SetZone runs inside the callback, so this method does not assign the zone itself.
			// The position still moves past the reference immediately.
			inBinder.BindValue(inSyntaxList.Values[ioPos++], (b, v, s) => { SetZone(inItem, b.Cast<TCoordinatedUniversalTimeOffset>(v, s)); });
		}

		/// <inheritdoc />
		protected override IEnumerable<object> GetReferencedItems(TItem inItem)
		{
			// Inherited references come first, then the zone.
			foreach (var item in base.GetReferencedItems(inItem))
				yield return item;

			// Yielded whatever GetZone returns, null included.
			yield return GetZone(inItem);
		}

		/// <inheritdoc />
		protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
		{
			foreach (var syntax in base.Write(writer, inItem))
				yield return syntax;

			// The order must match Read: hour, minute, second, zone, after the inherited values.
			yield return writer.GetIntegerSyntax(GetHourComponent(inItem));
			yield return writer.GetIntegerSyntax(GetMinuteComponent(inItem));
			yield return writer.GetRealSyntax(GetSecondComponent(inItem));
			yield return writer.GetReferenceSyntax<TCoordinatedUniversalTimeOffset>(GetZone(inItem));
		}
	}
}
