/*
 * A reference to one edge of a faced shape, reached through its shape, face and face bound. It
 * acts at once as an axis, direction, point and curve provider, can write a text description of
 * itself, and returns its edge polyline in relative or absolute coordinates.
 */
namespace GalriVo.Geometry.Providers
{
    using GalriVo.Geometry.Curves;
    using GalriVo.Geometry.Edges;
    using GalriVo.Geometry.Faces;
    using GalriVo.Geometry.Shapes;

    public interface IEdgeProviderReference : IProviderReference, IAxisProviderReference, IDirectionProviderReference, IPointProviderReference, ICurveProviderReference, IGeometricalInformationsProvider
    {
        IWithFacesShape WithFacesShape { get; }

        Face Face { get; }

        FaceBound FaceBound { get; }

        Edge Edge { get; }

        /// <summary>
        /// IsReversed and its two setters are also declared on three base interfaces; a single
        /// implicit implementation satisfies all of those declarations.
        /// </summary>
        bool IsReversed { get; set; }

        void SetIsReversed(bool inValue, bool inManageUndoRedo);

        void SetIsReversedRaw(bool inValue);

        int IndexOfFace();

        PolylineCurve GetRelativeEdge(double inLinearTolerance, double inAngularTolerance);

        PolylineCurve GetAbsoluteEdge(double inLinearTolerance, double inAngularTolerance);
    }
}
