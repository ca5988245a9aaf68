/*
 * A reference to a curve provider that adds a reversal flag and absolute-coordinate curve queries.
 * The absolute polyline call takes no evaluator callback, unlike the relative one, and the flag
 * can be set with or without an undo/redo argument.
 */
namespace GalriVo.Geometry.Providers
{
    using GalriVo.Base.Geometry;
    using GalriVo.Geometry.Curves;

    public interface ICurveProviderReference : ICurveProvider, IProviderReference
    {
        ICurveRefProvider CurveRefProvider { get; }

        bool IsReversed { get; set; }

        void SetIsReversed(bool inValue, bool inManageUndoRedo);

        void SetIsReversedRaw(bool inValue);

        Curve GetAbsoluteCurve();

        PolylineCurve GetAbsolutePolylineCurve(double inLinearTolerance, double inAngularTolerance);
    }
}
