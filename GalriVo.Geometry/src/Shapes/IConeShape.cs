/*
 * Declares an exact shape given by a surface frame, a radius and a height, all read-write. Its
 * members match ICylinderShape by name and type, so only the interface type distinguishes a cone
 * from a cylinder.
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
    /// <summary>Shape : a cone.</summary>
    public interface IConeShape : IExactShape
    {
        FrameRef SurfaceFrame { get; set; }
        /// <summary>
        /// The contract imposes no range on radius or height.
        /// </summary>
        double Radius { get; set; }
        double Height { get; set; }  
    }
}
