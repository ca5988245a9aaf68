/*
 * Declares an exact shape defined by a frame reference and three lengths, one per axis, each with
 * a getter and setter; consumers of IExactShape can also use a block through that base contract.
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
    /// <summary>Shape : a box.</summary>
    public interface IBlockShape : IExactShape
    {
        FrameRef BlockFrame { get; set; }
        /// <summary>
        /// The contract sets no range on the three lengths, so implementers decide how zero or
        /// negative values are handled.
        /// </summary>
        double LengthX { get; set; }
        double LengthY { get; set; }
        double LengthZ { get; set; }      
    }
}
