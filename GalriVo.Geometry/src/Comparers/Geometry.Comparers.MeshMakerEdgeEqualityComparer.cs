using System.Collections.Generic;
using GalriVo.Geometry.Meshes.Makers;

namespace GalriVo.Geometry.Comparers
{
    /// <summary>
    /// Generic interface for comparison between two <see cref="GalriVo.Geometry.Meshes.Makers.MeshMakerEdge"/>s.
    /// </summary>
    /// <remarks>Our implementation is a bit special compared to other implementation of <code>EqualityComparer&lt;T&gt;</code>.</remarks>
    public sealed class MeshMakerEdgeEqualityComparer : IEqualityComparer<MeshMakerEdge>
    {
        public bool Equals(MeshMakerEdge x, MeshMakerEdge y)
        {
            return x.Equals(y);
        }

        public int GetHashCode(MeshMakerEdge obj)
        {
            // Mixes the first vertex id, shifted left by 5 plus itself, which is 33 times the id,
            // with the second by XOR. For ids 2 and 3: (64+2)^3 = 65. The order of the two
            // vertices changes the hash.
            return (obj.Vertex1Id << 5) + obj.Vertex1Id ^ obj.Vertex2Id;
        }
    }
}
