/*
 * Reads and writes SURFACE_CURVE entities: a 3D curve reference, a list of associated geometry
 * references and a master representation enumeration, placed after the attributes that CurveMapper
 * handles. Read lets the base go first, skips this level when only another syntax's data is
 * wanted, and otherwise consumes three consecutive positions in ReadSyntax. GetReferencedItems
 * yields the curve and the associated geometry, and Write emits all three attributes in the same
 * order in which they are read. SurfaceCurveMapper binds the accessors to SurfaceCurve and its
 * related types.
 */
using GalriVo.Base.Extensions;
using GalriVo.RW.Step.Items;
using System;
using System.Collections.Generic;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
	/// <summary>
	/// The representation type is constrained to a struct, so it can be read with
	/// GetEnumerationValue and written with GetEnumerationValueSyntax.
	/// </summary>
	public abstract class SurfaceCurveBaseMapper<TItem, TCurve, TPcurveOrSurface, TPreferredSurfaceCurveRepresentation> : CurveMapper<TItem>
		where TItem : class, new()
		where TCurve : class
		where TPcurveOrSurface : class
		where TPreferredSurfaceCurveRepresentation : struct
	{
		private static readonly string[] syntaxes = new string[] { "SURFACE_CURVE" };

		protected abstract void SetCurve3d(TItem inItem, TCurve inCurve3d);

		protected abstract void SetAssociatedGeometryList(TItem inItem, List<TPcurveOrSurface> inAssociatedGeometryList);

		protected abstract void SetAssociatedGeometry(TItem inItem, int inIndix, TPcurveOrSurface inAssociatedGeometry);

		protected abstract void SetMasterRepresentation(TItem inItem, TPreferredSurfaceCurveRepresentation inMasterRepresentation);

		protected abstract TCurve GetCurve3d(TItem inItem);

		protected abstract List<TPcurveOrSurface> GetAssociatedGeometry(TItem inItem);

		protected abstract TPreferredSurfaceCurveRepresentation GetMasterRepresentation(TItem inItem);

		public override string[] GetSyntaxes()
		{
			return syntaxes;
		}

		protected override string GetSyntax(TItem inItem)
		{
			return syntaxes[0];
		}

		/// <summary>
		/// Marks this entity as complex for every item, whatever its data.
		/// </summary>
		public override bool IsComplex()
		{
			return true;
		}

		protected override void Read(string inSyntax, RW.Express.Syntaxes.IBinder inBinder, RW.Express.Syntaxes.SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
		{
			base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

			// If only one syntax's own data is requested and inSyntax names a different syntax,
			// the attributes of this level are not read and ioPos is left where the base set it.
			if (inOnlySyntaxData && !string.Equals(inSyntax, syntaxes[0], StringComparison.Ordinal))
				return;
			ReadSyntax(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos);
		}

		private void ReadSyntax(string inSyntax, RW.Express.Syntaxes.IBinder inBinder, RW.Express.Syntaxes.SyntaxList inSyntaxList, TItem inItem, ref int ioPos)
		{
			inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetCurve3d(inItem, b.Cast<TCurve>(v, s)));
			ioPos++;

			RW.Express.Syntaxes.SyntaxList geometryListSyntax = inSyntaxList.Values[ioPos].GetValueList();
			// The position advances past the list as a single value, because its members come from
			// the nested geometry list. The enumeration is therefore read at the next position:
			// for example, curve at 2, list at 3, master representation at 4.
			ioPos++;
			List<TPcurveOrSurface> geometryList = ListExtensions.NewList<TPcurveOrSurface>(geometryListSyntax.Values.Count);
			// Stored on the item first because SetAssociatedGeometry assigns by index into this
			// list, which needs one slot per entry.
			SetAssociatedGeometryList(inItem, geometryList);
			for (int i = 0; i < geometryListSyntax.Values.Count; i++)
			{
				// Makes a per-iteration copy of the index for the callback, since capturing i
				// would share one variable across all the callbacks.
				int value = i;
				inBinder.BindValue(geometryListSyntax.Values[value], (b, v, s) => SetAssociatedGeometry(inItem, value, b.Cast<TPcurveOrSurface>(v, s)));
			}

			SetMasterRepresentation(inItem, inSyntaxList.Values[ioPos].GetEnumerationValue<TPreferredSurfaceCurveRepresentation>());
			ioPos++;
		}

		protected override IEnumerable<object> GetReferencedItems(TItem inItem)
		{
			foreach (object item in base.GetReferencedItems(inItem))
				yield return item;
			// The master representation is a value, not a reference, so it is not yielded here.
			yield return GetCurve3d(inItem);
			foreach (TPcurveOrSurface item in GetAssociatedGeometry(inItem))
				yield return item;
		}

		protected override IEnumerable<RW.Express.Syntaxes.Syntax> Write(RW.Express.IExpressWriter writer, TItem inItem)
		{
			foreach (RW.Express.Syntaxes.Syntax syntax in base.Write(writer, inItem))
				yield return syntax;

			yield return writer.GetReferenceSyntax<TCurve>(GetCurve3d(inItem));
			yield return writer.GetReferenceListSyntax<TPcurveOrSurface>(GetAssociatedGeometry(inItem));
			yield return writer.GetEnumerationValueSyntax<TPreferredSurfaceCurveRepresentation>(GetMasterRepresentation(inItem));
		}
	}

	internal class SurfaceCurveMapper : SurfaceCurveBaseMapper<SurfaceCurve, Curve, PcurveOrSurface, PreferredSurfaceCurveRepresentation>
	{
		protected override void SetName(SurfaceCurve inItem, string inName)
		{
			inItem.Name = inName;
		}

		protected override void SetCurve3d(SurfaceCurve inItem, Curve inCurve3d)
		{
			inItem.Curve3d = inCurve3d;
		}

		protected override void SetAssociatedGeometryList(SurfaceCurve inItem, List<PcurveOrSurface> inAssociatedGeometryList)
		{
			inItem.AssociatedGeometry = inAssociatedGeometryList;
		}

		protected override void SetAssociatedGeometry(SurfaceCurve inItem, int inIndix, PcurveOrSurface inAssociatedGeometry)
		{
			inItem.AssociatedGeometry[inIndix] = inAssociatedGeometry;
		}

		protected override void SetMasterRepresentation(SurfaceCurve inItem, PreferredSurfaceCurveRepresentation inMasterRepresentation)
		{
			inItem.MasterRepresentation = inMasterRepresentation;
		}

		protected override string GetName(SurfaceCurve inItem)
		{
			return inItem.Name;
		}

		protected override Curve GetCurve3d(SurfaceCurve inItem)
		{
			return inItem.Curve3d;
		}

		protected override List<PcurveOrSurface> GetAssociatedGeometry(SurfaceCurve inItem)
		{
			return inItem.AssociatedGeometry;
		}

		protected override PreferredSurfaceCurveRepresentation GetMasterRepresentation(SurfaceCurve inItem)
		{
			return inItem.MasterRepresentation;
		}
	}
}
