/*
 * Maps a STEP LINE entity, adding two parameters after the curve-level ones: a cartesian point
 * reference and a vector reference for the direction. Read, Write and GetReferencedItems each
 * delegate to the base first and then handle the point before the direction, so all three keep the
 * same parameter order.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class LineBaseMapper<TItem, TCartesianPoint, TVector> : CurveMapper<TItem>
		where TItem : class, new()
		where TCartesianPoint : class
		where TVector : class
	{
		protected abstract void SetPoint(TItem inItem, TCartesianPoint inPoint);
		protected abstract void SetDirection(TItem inItem, TVector inDirection);

		protected abstract TCartesianPoint GetPoint(TItem inItem);
		protected abstract TVector GetDirection(TItem inItem);

		private static readonly string[] syntaxes = {
			"LINE",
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
			// Both fields are references. Each is bound through the binder and cast in its
			// callback, and ioPos steps past each one.
			inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => 
				{ SetPoint(inItem, b.Cast<TCartesianPoint>(v, s)); });
			ioPos++;
			inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => 
				{ SetDirection(inItem, b.Cast<TVector>(v, s)); });
			ioPos++;
		}

		protected override IEnumerable<object> GetReferencedItems(TItem inItem)
		{
			foreach (var i in base.GetReferencedItems(inItem))
				yield return i;
			// Point and direction are both items, so both are reported as referenced.
			yield return GetPoint(inItem);
			yield return GetDirection(inItem);
		}

		protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
		{
			foreach (var s in base.Write(writer, inItem))
				yield return s;
			// The order must stay point then direction to match Read.
			yield return writer.GetReferenceSyntax<TCartesianPoint>(GetPoint(inItem));
			yield return writer.GetReferenceSyntax<TVector>(GetDirection(inItem));
		}
	}
}
