/*
 * Identifies a mesh edge by an ordered pair of vertex ids, with value equality and hashing so it
 * can serve as a dictionary or set key. Order matters throughout: (1, 2) and (2, 1) are different
 * edges and usually hash differently.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.Geometry.Meshes.Makers
{
    public struct MeshMakerEdge : System.IEquatable<MeshMakerEdge>
    {
        public readonly int Vertex1Id;
        public readonly int Vertex2Id;

        public MeshMakerEdge(int inVertex1Id, int inVertex2Id)
        {
            Vertex1Id = inVertex1Id;
            Vertex2Id = inVertex2Id;
        }

        public override bool Equals(object obj)
        {
            return obj is MeshMakerEdge && Equals((MeshMakerEdge)obj);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Equals(MeshMakerEdge other)
        {
            return Vertex1Id == other.Vertex1Id && Vertex2Id == other.Vertex2Id;
        }

        public override int GetHashCode()
        {
            // Computes Vertex1Id·33 XOR Vertex2Id. For (1, 2) this is 33 ^ 2 = 35, while (2, 1)
            // gives 66 ^ 1 = 67.
            return ((Vertex1Id << 5) + Vertex1Id) ^ Vertex2Id;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(MeshMakerEdge inFacet1, MeshMakerEdge inFacet2)
        {
            return inFacet1.Vertex1Id == inFacet2.Vertex1Id && inFacet1.Vertex2Id == inFacet2.Vertex2Id;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(MeshMakerEdge inFacet1, MeshMakerEdge inFacet2)
        {
            return inFacet1.Vertex1Id != inFacet2.Vertex1Id || inFacet1.Vertex2Id != inFacet2.Vertex2Id;
        }
    }
}
