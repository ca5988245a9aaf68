/*
 * Declares an annotation as a positionable scene object that provides geometry and a plane. It has
 * a 2D size, a list of notes, and an anchor given as a point reference plus the point type taken
 * from it.
 */
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using System.Collections.Generic;

namespace GalriVo.Geometry.Annotations
{
    public interface IAnnotation
                    : IPositionableSceneObject,
                    IGeometryProvider,
                    IPlaneRefProvider
    {    
        Vector2D Size { get; set; }
        #region Properties

        IPointProviderReference Anchor { get; set; }

        ProvidedPointType AnchorPointType { get; set; }

        List<Note> NoteList { get; set;}
        #endregion
    }
}
