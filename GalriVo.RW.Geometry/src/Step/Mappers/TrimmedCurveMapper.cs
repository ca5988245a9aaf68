/*
 * Maps a TrimmedCurve for the trimmed-curve base mapper. Name, basis curve, both trim lists and
 * the sense flag go through the curve's Raw setters and come back from its properties. The trim
 * lists can be set as whole lists or one entry at a given index. The master-representation
 * attribute is not held on the curve: its setter keeps nothing and its getter answers Unspecified.
 */
using System.Collections.Generic;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry;
using GalriVo.RW.Step.ItemMappers;
using GalriVo.RW.Step.Items;
using Curve = GalriVo.Geometry.Curves.Curve;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class TrimmedCurveMapper : TrimmedCurveBaseMapper<TrimmedCurve, Curve, TrimmingPreference, ITrimmingPoint>
    {
        protected override void SetName(TrimmedCurve inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        protected override void SetBasisCurve(TrimmedCurve inItem, Curve inBasisCurve)
        {
            inItem.SetCurveRaw(inBasisCurve);
        }

        /// <summary>
        /// Replaces the whole Trim1 list. The indexed overload below sets one trimming point, so a
        /// trim can also be filled entry by entry.
        /// </summary>
        protected override void SetTrim1(TrimmedCurve inItem, List<ITrimmingPoint> inTrim1)
        {
            inItem.SetTrim1Raw(inTrim1);
        }

        protected override void SetTrim1(TrimmedCurve inItem, int inIndix, ITrimmingPoint inTrim1)
        {
            inItem.SetTrim1Raw(inIndix, inTrim1);
        }

        protected override void SetTrim2(TrimmedCurve inItem, List<ITrimmingPoint> inTrim2)
        {
            inItem.SetTrim2Raw(inTrim2);
        }

        protected override void SetTrim2(TrimmedCurve inItem, int inIndix, ITrimmingPoint inTrim2)
        {
            inItem.SetTrim2Raw(inIndix, inTrim2);
        }

        protected override void SetSenseAgreement(TrimmedCurve inItem, bool inSenseAgreement)
        {
            inItem.SetSenseAgreementRaw(inSenseAgreement);
        }

        /// <summary>
        /// Left empty: the preference passed in is dropped and has no effect on inItem.
        /// </summary>
        protected override void SetMasterRepresentation(TrimmedCurve inItem, TrimmingPreference inMasterRepresentation)
        {
        }

        protected override string GetName(TrimmedCurve inItem)
        {
            return inItem.UserName;
        }

        protected override Curve GetBasisCurve(TrimmedCurve inItem)
        {
            return inItem.Curve;
        }

        protected override List<ITrimmingPoint> GetTrim1(TrimmedCurve inItem)
        {
            return inItem.Trim1;
        }

        protected override List<ITrimmingPoint> GetTrim2(TrimmedCurve inItem)
        {
            return inItem.Trim2;
        }

        protected override bool GetSenseAgreement(TrimmedCurve inItem)
        {
            return inItem.SenseAgreement;
        }

        /// <summary>
        /// Always returns Unspecified, whatever SetMasterRepresentation was given, because that
        /// value is never stored.
        /// </summary>
        protected override TrimmingPreference GetMasterRepresentation(TrimmedCurve inItem)
        {
            return TrimmingPreference.Unspecified;
        }
    }
}
