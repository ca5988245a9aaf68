/*
 * Ties the segment mapping hooks to the Transition, SameSens and ParentCurve properties of
 * CompositeCurveSegment, with one getter and one setter per attribute and no checks or conversion.
 */
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public class CompositeCurveSegmentMapper<TTransitionCode, TCurve>
                 : CompositeCurveSegmentBaseMapper<CompositeCurveSegment<TTransitionCode, TCurve>, TTransitionCode, TCurve>
                 where TTransitionCode : struct
                 where TCurve : class
    {
        protected override void SetTransition(CompositeCurveSegment<TTransitionCode, TCurve> inItem, TTransitionCode inTransition)
        {
            inItem.Transition = inTransition;
        }

        protected override void SetSameSens(CompositeCurveSegment<TTransitionCode, TCurve> inItem, bool inSameSens)
        {
            inItem.SameSens = inSameSens;
        }

        protected override void SetParentCurve(CompositeCurveSegment<TTransitionCode, TCurve> inItem, TCurve inParentCurve)
        {
            // Receives the value already cast to TCurve by the binder callback in the base Read.
            inItem.ParentCurve = inParentCurve;
        }

        protected override TTransitionCode GetTransition(CompositeCurveSegment<TTransitionCode, TCurve> inItem)
        {
            return inItem.Transition;
        }

        protected override bool GetSameSens(CompositeCurveSegment<TTransitionCode, TCurve> inItem)
        {
            return inItem.SameSens;
        }

        protected override TCurve GetParentCurve(CompositeCurveSegment<TTransitionCode, TCurve> inItem)
        {
            // The base mapper yields this value as a referenced item and writes it as a reference.
            return inItem.ParentCurve;
        }
    }
}
