using System;
using System.Collections.Generic;
using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// TrimmedCurve mapper base class.
    /// </summary>
    /// <typeparam name="TItem">SubItem type.</typeparam>
    /// <typeparam name="TCurve">Curve type.</typeparam>
    /// <typeparam name="TTrimmingPreference">TrimmingPreference type.</typeparam>
    /// <typeparam name="TTrimmingSelect">TrimmingSelect type.</typeparam>
    public abstract class TrimmedCurveBaseMapper<TItem, TCurve, TTrimmingPreference, TTrimmingSelect> : CurveMapper<TItem>
        where TItem : class, new() where TCurve : class where TTrimmingPreference : struct where TTrimmingSelect : class
    {
        /// <summary>
        /// Only STEP keyword this mapper reads and writes; subclasses inherit it and the returned
        /// array is shared, so callers must not modify it.
        /// </summary>
        private static readonly String[] syntaxes = { "TRIMMED_CURVE" };

        public override string[] GetSyntaxes()
        {
            return TrimmedCurveBaseMapper<TItem, TCurve, TTrimmingPreference, TTrimmingSelect>.syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return TrimmedCurveBaseMapper<TItem, TCurve, TTrimmingPreference, TTrimmingSelect>.syntaxes[0];
        }

        /// <summary>
        /// Consumes five attributes after the base ones, in STEP order: basis curve, trim1 list,
        /// trim2 list, sense agreement, master representation. ioPos must be left after the last
        /// one so the caller can continue.
        /// </summary>
        protected override void Read(String inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref Int32 ioPos, Boolean inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // The basis curve may be a reference to an entity not yet read, so the setter runs
            // through the binder callback once the value resolves rather than immediately.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (IBinder b, Object v, Syntax s) => { this.SetBasisCurve(inItem, b.Cast<TCurve>(v, s)); });
            ioPos++;
            // The trim list syntax is fetched and ioPos advanced before the elements are bound,
            // because binding is deferred and does not touch ioPos.
            SyntaxList _trim1List = inSyntaxList.Values[ioPos].GetValueList();
            ioPos++;
            // The list is created with one slot per element and assigned to the item first, so
            // each deferred callback can store into its own index; an empty list in the file
            // yields an empty list here.
            List<TTrimmingSelect> _trim1 = _trim1List.Values.Count.NewList<TTrimmingSelect>();
            SetTrim1(inItem, _trim1);
            Int32 _count1 = _trim1List.Values.Count;
            for (Int32 _i1 = 0; (_i1 < _count1); _i1++)
            {
                // Copying the loop counter gives each lambda its own index to capture.
                Int32 _j1 = _i1;
                inBinder.BindValue(_trim1List.Values[_j1], (IBinder b, Object v, Syntax s) => { this.SetTrim1(inItem, _j1, b.Cast<TTrimmingSelect>(v, s)); });
            }

            // Same pattern as trim1, read from the next attribute position.
            SyntaxList _trim2List = inSyntaxList.Values[ioPos].GetValueList();
            ioPos++;
            List<TTrimmingSelect> _trim2 = _trim2List.Values.Count.NewList<TTrimmingSelect>();
            SetTrim2(inItem, _trim2);
            Int32 _count2 = _trim2List.Values.Count;
            for (Int32 _i2 = 0; (_i2 < _count2); _i2++)
            {
                Int32 _j2 = _i2;
                inBinder.BindValue(_trim2List.Values[_j2], (IBinder b, Object v, Syntax s) => { this.SetTrim2(inItem, _j2, b.Cast<TTrimmingSelect>(v, s)); });
            }

            // Sense agreement is a STEP boolean; master representation is decoded as an
            // enumeration value of TTrimmingPreference.
            SetSenseAgreement(inItem, inSyntaxList.Values[ioPos].GetBooleanValue());
            ioPos++;
            SetMasterRepresentation(inItem, inSyntaxList.Values[ioPos].GetEnumerationValue<TTrimmingPreference>());
            ioPos++;
        }

        /// <summary>
        /// Yields the items this entity references, so they can be handled before it: base
        /// references, then the basis curve, then every trim1 and trim2 element in list order.
        /// </summary>
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (Object _referencedItem in base.GetReferencedItems(inItem))
            {
                yield return _referencedItem;
            }

            yield return GetBasisCurve(inItem);
            foreach (TTrimmingSelect _item in GetTrim1(inItem))
            {
                yield return _item;
            }

            foreach (TTrimmingSelect _item in GetTrim2(inItem))
            {
                yield return _item;
            }
        }

        /// <summary>
        /// Attribute order here must match the order Read consumes, or a written file will not read
        /// back correctly.
        /// </summary>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax _writtenSyntax in base.Write(writer, inItem))
            {
                yield return _writtenSyntax;
            }

            yield return writer.GetReferenceSyntax<TCurve>(GetBasisCurve(inItem));
            yield return writer.GetReferenceListSyntax<TTrimmingSelect>(GetTrim1(inItem));
            yield return writer.GetReferenceListSyntax<TTrimmingSelect>(GetTrim2(inItem));
            yield return writer.GetBooleanSyntax(GetSenseAgreement(inItem));
            yield return writer.GetEnumerationValueSyntax<TTrimmingPreference>(GetMasterRepresentation(inItem));
        }

        /// <summary>
        /// Sets the basis curve.
        /// </summary>
        /// <param name="inItem">The item.</param>
        /// <param name="inBasisCurve">The basis curve.</param>
        protected abstract void SetBasisCurve(TItem inItem, TCurve inBasisCurve);

        /// <summary>
        /// Sets the trim1.
        /// </summary>
        /// <param name="inItem">The item.</param>
        /// <param name="inTrim1">The trim1.</param>
        protected abstract void SetTrim1(TItem inItem, List<TTrimmingSelect> inTrim1);

        /// <summary>
        /// Sets the trim1.
        /// </summary>
        /// <param name="inItem">The item.</param>
        /// <param name="inIndix">The indix.</param>
        /// <param name="inTrim1">The trim1.</param>
        protected abstract void SetTrim1(TItem inItem, Int32 inIndix, TTrimmingSelect inTrim1);

        /// <summary>
        /// Sets the trim2.
        /// </summary>
        /// <param name="inItem">The item.</param>
        /// <param name="inTrim2">The trim2.</param>
        protected abstract void SetTrim2(TItem inItem, List<TTrimmingSelect> inTrim2);

        /// <summary>
        /// Sets the trim2.
        /// </summary>
        /// <param name="inItem">The item.</param>
        /// <param name="inIndix">The indix.</param>
        /// <param name="inTrim2">The trim2.</param>
        protected abstract void SetTrim2(TItem inItem, Int32 inIndix, TTrimmingSelect inTrim2);

        /// <summary>
        /// Sets the sense agreement.
        /// </summary>
        /// <param name="inItem">The item.</param>
        /// <param name="inSenseAgreement">if set to <c>true</c> [in sense agreement].</param>
        protected abstract void SetSenseAgreement(TItem inItem, Boolean inSenseAgreement);

        /// <summary>
        /// Sets the master representation.
        /// </summary>
        /// <param name="inItem">The item.</param>
        /// <param name="inMasterRepresentation">The master representation.</param>
        protected abstract void SetMasterRepresentation(TItem inItem, TTrimmingPreference inMasterRepresentation);

        /// <summary>
        /// Gets the basis curve.
        /// </summary>
        /// <param name="inItem">The item.</param>
        /// <returns>The basis curve.</returns>
        protected abstract TCurve GetBasisCurve(TItem inItem);

        /// <summary>
        /// Gets the trim1.
        /// </summary>
        /// <param name="inItem">The item.</param>
        /// <returns>The trim1.</returns>
        protected abstract List<TTrimmingSelect> GetTrim1(TItem inItem);

        /// <summary>
        /// Gets the trim2.
        /// </summary>
        /// <param name="inItem">The item.</param>
        /// <returns>The trim2.</returns>
        protected abstract List<TTrimmingSelect> GetTrim2(TItem inItem);

        /// <summary>
        /// Gets the sense agreement.
        /// </summary>
        /// <param name="inItem">The item.</param>
        /// <returns><c>true</c> if [in sense agreement]; otherwise, <c>false</c>.</returns>
        protected abstract Boolean GetSenseAgreement(TItem inItem);

        /// <summary>
        /// Gets the master representation.
        /// </summary>
        /// <param name="inItem">The item.</param>
        /// <returns>The master representation.</returns>
        protected abstract TTrimmingPreference GetMasterRepresentation(TItem inItem);
    }
}
