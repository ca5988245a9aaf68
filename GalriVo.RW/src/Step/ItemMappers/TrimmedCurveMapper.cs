/*
 * Binds the trimmed-curve mapping in TrimmedCurveBaseMapper to TrimmedCurve objects. It uses
 * TrimmingPreference for the master representation and TrimmingSelect for the trim entries. Each
 * override reads or assigns one property of the item. The internal class fixes the basis curve
 * type to Curve.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// TrimmedCurveMapper class for the default curve type.
    /// </summary>
    internal class TrimmedCurveMapper : TrimmedCurveMapper<Curve>
    {
    }

    /// <summary>
    /// TrimmedCurveMapper class.
    /// </summary>
    /// <typeparam name="TCurve">Curve type.</typeparam>
    public class TrimmedCurveMapper<TCurve> : TrimmedCurveBaseMapper<TrimmedCurve<TCurve>, TCurve, TrimmingPreference, TrimmingSelect> where TCurve : class
    {
        protected override void SetName(TrimmedCurve<TCurve> inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetBasisCurve(TrimmedCurve<TCurve> inItem, TCurve inBasisCurve)
        {
            inItem.BasisCurve = inBasisCurve;
        }

        /// <summary>
        /// TrimmedCurveBaseMapper.Read calls this with a list built from the trim count before it
        /// binds any entry. That gives the indexed overload below a list to write into.
        /// </summary>
        protected override void SetTrim1(TrimmedCurve<TCurve> inItem, System.Collections.Generic.List<TrimmingSelect> inTrim1)
        {
            inItem.Trim1 = inTrim1;
        }

        /// <summary>
        /// The index runs from 0 to the number of trim values read, minus one. It must stay below
        /// Trim1's Count, or the List indexer throws ArgumentOutOfRangeException.
        /// </summary>
        protected override void SetTrim1(TrimmedCurve<TCurve> inItem, int inIndix, TrimmingSelect inTrim1)
        {
            inItem.Trim1[inIndix] = inTrim1;
        }

        protected override void SetTrim2(TrimmedCurve<TCurve> inItem, System.Collections.Generic.List<TrimmingSelect> inTrim2)
        {
            inItem.Trim2 = inTrim2;
        }

        /// <summary>
        /// Follows the same rule as the Trim1 indexer, checked against the list that SetTrim2
        /// stored.
        /// </summary>
        protected override void SetTrim2(TrimmedCurve<TCurve> inItem, int inIndix, TrimmingSelect inTrim2)
        {
            inItem.Trim2[inIndix] = inTrim2;
        }

        protected override void SetSenseAgreement(TrimmedCurve<TCurve> inItem, bool inSenseAgreement)
        {
            inItem.SenseAgreement = inSenseAgreement;
        }

        protected override void SetMasterRepresentation(TrimmedCurve<TCurve> inItem, TrimmingPreference inMasterRepresentation)
        {
            inItem.MasterRepresentation = inMasterRepresentation;
        }

        protected override string GetName(TrimmedCurve<TCurve> inItem)
        {
            return inItem.Name;
        }

        protected override TCurve GetBasisCurve(TrimmedCurve<TCurve> inItem)
        {
            return inItem.BasisCurve;
        }

        /// <summary>
        /// Write emits this list as a reference list. GetReferencedItems yields each of its entries
        /// after the basis curve and before the Trim2 entries.
        /// </summary>
        protected override System.Collections.Generic.List<TrimmingSelect> GetTrim1(TrimmedCurve<TCurve> inItem)
        {
            return inItem.Trim1;
        }

        protected override System.Collections.Generic.List<TrimmingSelect> GetTrim2(TrimmedCurve<TCurve> inItem)
        {
            return inItem.Trim2;
        }

        protected override bool GetSenseAgreement(TrimmedCurve<TCurve> inItem)
        {
            return inItem.SenseAgreement;
        }

        protected override TrimmingPreference GetMasterRepresentation(TrimmedCurve<TCurve> inItem)
        {
            return inItem.MasterRepresentation;
        }
    }
}
