using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Edges;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Defines a selection of type Edge.
    /// </summary>
    public class EdgeSelection3D : Selection3D<IWithFacesShape, IEdgeProviderReference>
    {
        /// <summary>
        /// Wrapped Edge.
        /// </summary>
        public IEdgeProviderReference Edge => Reference;

        /// <summary>
        /// Ctor.
        /// </summary>
        public EdgeSelection3D(IWithFacesShape inItem, IEdgeProviderReference inReference, SelectionColor inColor)
            : base(inItem, inReference, inColor)
        {
        }
    }
}
