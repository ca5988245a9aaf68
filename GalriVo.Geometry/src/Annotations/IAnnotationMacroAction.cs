/*
 * Declares the macro action for an annotation, carrying its size, notes and anchor point type,
 * with the anchor held as a referenceable identifier rather than the IPointProviderReference that
 * IAnnotation uses.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using System.Collections.Generic;

namespace GalriVo.Geometry.Annotations
{
    public interface IAnnotationMacroAction
                    : IPositionableSceneObjectMacroAction
    {
        IReferenceableIdentifier AnchorPointIdentifier { get; set; }

        ProvidedPointType AnchorPointType { get; set; }

        Vector2D Size { get; set; }

        List<Note> NoteList { get; set; }
    }
}
