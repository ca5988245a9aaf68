/*
 * Declares a plane shape that combines the exact-shape, face-based nearest-element lookup and
 * constraint contracts, and adds a surface frame and a two-dimensional range that implementers
 * store and expose.
 */
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW;
using GalriVo.Base.Types;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Attributes;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Helpers;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.UI;
using System;

namespace GalriVo.Geometry.SpatialMappingResult
{
    //--------------------------------------------------------------------------
    // Définition
    //--------------------------------------------------------------------------


    /// <summary>
    /// Une forme plane issue de la cartographie spatiale
    /// </summary>
    public interface IBoundedPlaneShape : IExactShape, IWithFacesShape, IConstrainable
    {
        FrameRef SurfaceFrame
        {
            get;
            set;
        }

        /// <summary>
        /// Read-write like SurfaceFrame; the interface sets no link between the two values, so
        /// implementers must keep them consistent.
        /// </summary>
        Range2D Range
        {
            get;
            set;
        }
    }
}
