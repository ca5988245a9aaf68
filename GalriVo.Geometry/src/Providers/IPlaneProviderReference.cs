/*
 * Combines plane provider and provider reference contracts, exposing PlaneRefProvider, a reversal
 * flag with plain and Raw setters, and absolute plane queries.
 */
namespace GalriVo.Geometry.Providers
{
    using GalriVo.Base.Geometry;

    public interface IPlaneProviderReference : IPlaneProvider, IProviderReference
    {
        IPlaneRefProvider PlaneRefProvider { get; }

        bool IsReversed { get; set; }

        void SetIsReversed(bool inValue, bool inManageUndoRedo);

        void SetIsReversedRaw(bool inValue);

        /// <summary>
        /// Absolute counterpart of GetRelativePlane.
        /// </summary>
        Plane GetAbsolutePlane(ProvidedPlaneType inPlaneType);

        /// <summary>
        /// Tolerances fall back to LinearComparer.DefaultPoint and AngularComparer.DefaultAngle
        /// when callers omit them.
        /// </summary>
        BoundedPlane GetAbsoluteBoundedPlane(ProvidedPlaneType inPlaneType, double inLinearTolerance = LinearComparer.DefaultPoint, double inAngularTolerance = AngularComparer.DefaultAngle);
    }
}
