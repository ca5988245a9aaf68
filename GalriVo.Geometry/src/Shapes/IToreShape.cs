/*
 * Declares an exact shape with a surface frame, two radii and a start and an end angle, all
 * read-write. Each of the five values is set independently through its own property.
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
    /// <summary>Shape : a torus.</summary>
    public interface IToreShape : IExactShape
    {
        FrameRef SurfaceFrame { get; set; }
        double Radius1 { get; set; }
        double Radius2 { get; set; }
        /// <summary>
        /// The contract fixes no unit for the angles, no order between StartAngle and EndAngle, and
        /// no rule about which radius is larger.
        /// </summary>
        double StartAngle { get; set; }
        double EndAngle { get; set; }  
    }
}
