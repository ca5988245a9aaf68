using System;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Loops;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Representations;
using GalriVo.Geometry.Surfaces;


namespace GalriVo.Geometry.Faces
{
    /// <summary>
    /// Represents a face on an item.
    /// </summary>
    public interface IFace : IColorable, IBRepGeometry, IPlaneRefProvider, IPlaneProvider, IAxisRefProvider, IPointRefProvider, IDirectionRefProvider, IFrameRefProvider, IColorRefProvider, IGeometryProvider, IFacesContainer, IMeshGenerator, IRepresentationItem, IGeometricalInformationsProvider, IFaceOrSurface
    {
        /// <summary>
        /// Gets the face bound count.
        /// </summary>
        /// <value>The face bound count.</value>
        int FaceBoundCount { get; }

        /// <summary>
        /// Gets the face bound at the specified index.
        /// </summary>
        /// <param name="inIndex">Index of the face bound.</param>
        /// <returns>The face bound.</returns>
        IFaceBound GetFaceBound(int inIndex);

        /// <summary>
        /// Gets the index of the specified face bound.
        /// </summary>
        /// <param name="inFaceBound">The face bound.</param>
        /// <returns>THe index of the face bound, else -1.</returns>
        int IndexOfFaceBound(IFaceBound inFaceBound);

        /// <summary>
        /// Gets the surface.
        /// </summary>
        /// <returns>A surface</returns>
        Surface GetSurface();

        /// <summary>
        /// Gets whether the face has been inverted from its surface definition.
        /// </summary>
        /// <returns>True if the face has been inverted, else false.</returns>
        bool GetIsReversed();

        /// <summary>
        /// Computes a <see cref="Range3D"/> containing the face in 3D space.
        /// </summary>
        /// <returns>A <see cref="Range3D"/>.</returns>
        Range3D ComputeBox();

        /// <summary>
        /// Computes the oriented box using the given child frame.
        /// </summary>
        /// <param name="inFrame">The oriented frame in which the box should be computed.</param>
        /// <returns>he oriented <see cref="Range3D"/>.</returns>
        Range3D ComputeOrientedBox(Frame inFrame);
    }

    /// <summary>
    /// Represents a face bound on a face.
    /// </summary>
    public interface IFaceBound : IReferenceable, IEditable
    {
        /// <summary>
        /// Gets a value indicating whether this instance is outer.
        /// </summary>
        /// <value><c>true</c> if this instance is outer; otherwise, <c>false</c>.</value>
        bool IsOuter { get; }

        /// <summary>
        /// Gets the loop.
        /// </summary>
        /// <returns>The loop.</returns>
        ILoop GetLoop(out bool outIsReversed);

        /// <summary>
        /// Gets the polyline for this FaceBound, depending on the given tolerances
        /// </summary>
        /// <param name="inLinearTolerance">The linear tolerance.</param>
        /// <param name="inAngularTolerance">The angular tolerance.</param>
        PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance);

        /// <summary>
        /// Gets the polyline for this FaceBound, depending on the given tolerances, with the ablity of filterd them to keep the edges of the face only
        /// </summary>
        /// <param name="inLinearTolerance">The linear tolerance.</param>
        /// <param name="inAngularTolerance">The angular tolerance.</param>
        /// <param name="inEval">Funcion delegate to filter the produced result of the polyline.</param>
        PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance, Func<Curve, Point, Point, bool> inEval);

        /// <summary>
        /// Computes a <see cref="Range3D"/> containing the face bound in 3D space from a given frame.
        /// </summary>
        /// <param name="inFrame">The frame in which the box should be computed</param>
        /// <param name="inLinearTolerance">The linear tolerance.</param>
        /// <param name="inAngularTolerance">The angular tolerance.</param>
        /// <param name="inBox">The resulting box</param>
        void ComputeBox(Frame inFrame, double inLinearTolerance, double inAngularTolerance, ref Range3D inBox);
    }

    /// <summary>
    /// Represents a face container.
    /// </summary>
    public interface IFacesContainer : IColorable, IMeshGenerator
    {
        /// <summary>
        /// Gets the number of faces.
        /// </summary>
        /// <value>The faces count.</value>
        int FacesCount { get; }

        /// <summary>
        /// Gets the face at the specified index.
        /// </summary>
        /// <param name="inIndex">Index of the face.</param>
        /// <returns>The face at the index.</returns>
        IFace GetFace(int inIndex);

        /// <summary>
        /// Gets the index of the specified face.
        /// </summary>
        /// <param name="inFace">The face.</param>
        /// <returns>THe index of the face, else -1.</returns>
        int IndexOfFace(IFace inFace);

        #region Tessellation

        /// <summary>
        /// Tries the get faces stats.
        /// </summary>
        /// <param name="inFace">The in face.</param>
        /// <param name="outFaceRenderingStats">The <see cref="FaceRenderingStats"/>.</param>
        /// <returns>True if the stats were found, else false.</returns>
        bool TryGetFaceStats(IFace inFace, out FaceRenderingStats outFaceRenderingStats);

        #endregion
    }
}
