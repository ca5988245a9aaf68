/*
 * A reference to an axis provider that adds a reversal flag and absolute-coordinate versions of
 * the axis queries. The flag can be set through the property, through a setter that takes an
 * undo/redo argument, or through a Raw setter that takes none.
 */
namespace GalriVo.Geometry.Providers
{
    using GalriVo.Base.Geometry;

    public interface IAxisProviderReference : IAxisProvider, IProviderReference
    {
        IAxisRefProvider AxisRefProvider { get; }

        bool IsReversed { get; set; }

        void SetIsReversed(bool inValue, bool inManageUndoRedo);

        void SetIsReversedRaw(bool inValue);

        Axis GetAbsoluteAxis(ProvidedAxisType inAxisType);

        BoundedAxis GetAbsoluteBoundedAxis(ProvidedAxisType inAxisType, double inLinearTolerance, double inAngularTolerance);
    }
}
