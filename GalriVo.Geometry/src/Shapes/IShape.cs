/*
 * Gathers the base contract for shapes by inheriting scene positioning, representation, colour,
 * geometry-information and mesh-generation roles, then adding surface, material, occurrence and
 * rendering members. Setters for the surface flag and the material have a variant that takes an
 * undo/redo flag and a Raw variant that takes only the value. Renderings are read through a
 * getter, cleared, or produced through a caller-supplied mesh writer and maker parameters.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Meshes.Readers;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Representations;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Shapes
{
    /// <summary>Shape : general interface for shapes.</summary>
    public interface IShape : IBRepGeometry, IPositionableSceneObject, IRepresentationItem, IColorable, IColorRefProvider, IGeometricalInformationsProvider, IMeshGenerator, GalriVo.Base.Geometry.Meshes.IReadableMeshFProvider
    {
        bool IsMesh { get; }
        bool IsSurface { get; set; }
        void SetIsSurface(bool inValue, bool inManageUndoRedo);
        void SetIsSurfaceRaw(bool inValue);
        bool IsOccurrence { get; }
        /// <summary>
        /// Try pattern: the bool result reports success and the source comes back through the out
        /// parameter.
        /// </summary>
        bool TryGetOccurrenceSource(out IShape outSource);
        IMaterial Material { get; set; }
        void SetMaterial(IMaterial inMaterial, bool inManageUndoRedo);
        void SetMaterialRaw(IMaterial inValue);
        IMaterial GetDefaultMaterial();
        bool CanChangeMaterial { get; }
        /// <summary>
        /// It is typed as a byte, not a bool, so it can carry more than two states.
        /// </summary>
        byte HasTransparency { get; }
        Rendering[] Renderings { get; }
        bool ClearRendering();
        /// <summary>
        /// Both rendering methods share this signature. TMesh must be a reference type with a
        /// parameterless constructor, which lets generic code create it with new.
        /// </summary>
        bool GetRendering<TMesh>(IMeshFWriter<TMesh, Rendering> inWriter, MeshMakerParameter inParameters) where TMesh : class, new();
        bool GetOrCreateRendering<TMesh>(IMeshFWriter<TMesh, Rendering> inWriter, MeshMakerParameter inParameters) where TMesh : class, new();
        void SetTextureCoordinatesFromColor();
        IShape CreateOccurrenceItem(FrameRef inFrame, string inUserName, int inId, int inNb);
        bool TryGetShapeStats(out ShapeRenderingStats outShapeRenderingStats);
    }
}
