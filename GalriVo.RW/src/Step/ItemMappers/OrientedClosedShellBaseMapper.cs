/*
 * Maps the ORIENTED_CLOSED_SHELL entity by adding two trailing attributes to the closed shell
 * mapping: a reference to a closed shell and a boolean orientation. Read first lets the base
 * consume its own attributes, which moves ioPos forward. It then takes the reference through the
 * binder and reads the boolean. Write emits the base syntaxes and then the same two values in the
 * same order, so Read and Write must stay aligned. GetReferencedItems adds the closed shell to the
 * base references.
 */
using System.Collections.Generic;

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class OrientedClosedShellBaseMapper<TItem, TFace, TClosedShell> :
		ClosedShellBaseMapper<TItem, TFace>
		where TItem : class, new()
		where TFace : class
		where TClosedShell : class
	{
		protected abstract void SetClosedShellElement(TItem inItem, TClosedShell inClosedShellElement);

		protected abstract void SetOrientation(TItem inItem, bool inOrientation);

		protected abstract TClosedShell GetClosedShellElement(TItem inItem);

		protected abstract bool GetOrientation(TItem inItem);

		#region ItemMapper

		public override string[] GetSyntaxes() => syntaxes;
		/// <summary>
		/// Each mapper class keeps its own private syntaxes array, so this entity name is what
		/// GetSyntaxes reports for this mapper.
		/// </summary>
		private static readonly string[] syntaxes = new[] { "ORIENTED_CLOSED_SHELL" };

		protected override string GetSyntax(TItem inItem) => syntaxes[0];

		protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
		{
			// The base attributes come first. Once the base returns, ioPos points at the closed
			// shell reference. For example, if the base leaves ioPos at 2, the shell is read from
			// value 2, the orientation from value 3, and ioPos ends at 4.
			base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

			// The reference is handed to the binder, and the callback casts the bound value to
			// TClosedShell before storing it on the item.
			inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetClosedShellElement(inItem, b.Cast<TClosedShell>(v, s)));
			ioPos++;

			// The orientation is a plain boolean and needs no binding, so it is read and stored
			// immediately.
			SetOrientation(inItem, inSyntaxList.Values[ioPos].GetBooleanValue());
			ioPos++;
		}

		protected override IEnumerable<object> GetReferencedItems(TItem inItem)
		{
			foreach (var item in base.GetReferencedItems(inItem))
				yield return item;

			// The closed shell is listed so that the item it points to is reachable from this one.
			yield return GetClosedShellElement(inItem);
		}

		protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
		{
			foreach (var item in base.Write(writer, inItem))
				yield return item;

			// The reference is emitted before the boolean, which matches the order Read expects.
			yield return writer.GetReferenceSyntax(GetClosedShellElement(inItem));
			yield return writer.GetBooleanSyntax(GetOrientation(inItem));
		}

		#endregion
	}
}
