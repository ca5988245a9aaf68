/*
 * Gives the generic composite-curve-segment base mapper typed access to a CompositeCurveSegment.
 * The three Set overrides store the transition, the same-sense flag and the parent curve through
 * the item's Raw setters. The three Get overrides read the same values back from its properties.
 */
#region NSpace

using GalriVo.Geometry.Curves;
using GalriVo.RW.Step.ItemMappers;
using GalriVo.RW.Step.Items;
using Curve = GalriVo.Geometry.Curves.Curve;

#endregion NSpace

namespace GalriVo.RW.Geometry.Step.Mappers
{
    /// <summary>
    /// Binds a STEP composite curve segment to CompositeCurveSegment: transition code, same-sense
    /// flag and parent curve.
    /// </summary>
    internal class CompositeCurveSegmentMapper : CompositeCurveSegmentBaseMapper<CompositeCurveSegment, CompositeCurveSegment.TransitionCode, Curve>
    {
        #region Overridden Protected Methods

        /// <summary>
        /// Stores the transition code from the file; its type is the segment's nested
        /// TransitionCode enum, which the base class's second type argument fixes.
        /// </summary>
        protected override void SetTransition(CompositeCurveSegment inItem, CompositeCurveSegment.TransitionCode inTransition)
        {
            inItem.SetTransitionRaw(inTransition);
        }

        /// <summary>
        /// SameSens is copied as is; unlike shell orientation it is not inverted.
        /// </summary>
        protected override void SetSameSens(CompositeCurveSegment inItem, bool inSameSens)
        {
            inItem.SetSameSensRaw(inSameSens);
        }

        protected override void SetParentCurve(CompositeCurveSegment inItem, Curve inParentCurve)
        {
            inItem.SetParentCurveRaw(inParentCurve);
        }

        protected override CompositeCurveSegment.TransitionCode GetTransition(CompositeCurveSegment inItem)
        {
            return inItem.Transition;
        }

        protected override bool GetSameSens(CompositeCurveSegment inItem)
        {
            return inItem.SameSens;
        }

        /// <summary>
        /// Returns the curve that SetParentCurve stored; its type is the base class's third type
        /// argument.
        /// </summary>
        protected override Curve GetParentCurve(CompositeCurveSegment inItem)
        {
            return inItem.ParentCurve;
        }

        #endregion Overridden Protected Methods
    }
}
