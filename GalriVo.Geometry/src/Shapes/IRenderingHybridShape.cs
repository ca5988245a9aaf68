/*
 * Declares a faced shape with the same summary as IHybridShape but no mesh or browser members. Its
 * only added member sets renderings from an array, while IShape declares Renderings with only a
 * getter.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Geometry.Assemblies;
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
    /// <summary>Shape : a shape built from any topology.</summary>
    public interface IRenderingHybridShape : IWithFacesShape
    {
        /// <summary>
        /// Whether a null or empty array is accepted is left to implementers.
        /// </summary>
        void SetRenderings(Rendering[] inRenderings);
    }
}
