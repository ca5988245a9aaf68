/*
 * A reference to one face of a faced shape that acts as a plane, axis, direction and point
 * provider and can write a text description of itself. It returns the outer loop alone, or all
 * loops as a list, as polylines in relative or absolute coordinates.
 */
namespace GalriVo.Geometry.Providers
{
    using GalriVo.Geometry.Curves;
    using GalriVo.Geometry.Faces;
    using GalriVo.Geometry.Shapes;
    using System.Collections.Generic;

    public interface IFaceProviderReference : IProviderReference, IPlaneProviderReference, IAxisProviderReference, IDirectionProviderReference, IPointProviderReference, IGeometricalInformationsProvider
    {
        IWithFacesShape WithFacesShape { get; }

        IFace Face { get; }

        bool BackSide { get; }

        /// <summary>
        /// As on edges, this reversal flag repeats the one declared on three base interfaces, so
        /// one implementation serves them all.
        /// </summary>
        bool IsReversed { get; set; }

        void SetIsReversed(bool inValue, bool inManageUndoRedo);

        void SetIsReversedRaw(bool inValue);

        int IndexOfFace();

        PolylineCurve GetRelativeOuterLoop(double inLinearTolerance, double inAngularTolerance);

        PolylineCurve GetAbsoluteOuterLoop(double inLinearTolerance, double inAngularTolerance);

        List<PolylineCurve> GetRelativeLoops(double inLinearTolerance, double inAngularTolerance);

        List<PolylineCurve> GetAbsoluteLoops(double inLinearTolerance, double inAngularTolerance);
    }
}
