using System;

using GalriVo.Base.Geometry;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Vertexes;

namespace GalriVo.Geometry.Meshes.Makers
{
    /// <summary>
    /// An auxiliary structure for the construction of a Mesh.
    /// </summary>
    public struct MeshMakerFacet : IEquatable<MeshMakerFacet>
    {
        /// <summary>
        /// Empty facet.
        /// </summary>
        public static readonly MeshMakerFacet Empty
            = new MeshMakerFacet(-1, -1, -1);
        
        /// <summary>
        /// Identifier of First vertex
        /// </summary>
        public readonly int Vertex1Id;

        /// <summary>
        /// Identifier of Second vertex
        /// </summary>
        public readonly int Vertex2Id;

        /// <summary>
        /// Identifier of Third vertex
        /// </summary>
        public readonly int Vertex3Id;

        /// <summary>
        /// Constructor using identifier of the three vertexs.
        /// </summary>
        public MeshMakerFacet(int inVertex1Id, int inVertex2Id, int inVertex3Id)
        {
            Vertex1Id = inVertex1Id;
            Vertex2Id = inVertex2Id;
            Vertex3Id = inVertex3Id;
        }

        /// <summary>
        /// Return an empty state
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return Vertex1Id == -1 && Vertex2Id == -1 && Vertex3Id == -1;
            }
        }

        /// <summary>
        /// Returns the index of a facet edge.
        /// </summary>
        /// <param name="inEdge">The edge to consider.</param>
        /// <returns>An index representing the face edge. In case of failure, -1..</returns>
        public int IndexOf(MeshMakerEdge inEdge)
        {
            // An edge matches in either direction; 0, 1 and 2 stand for the sides v1-v2, v2-v3 and
            // v3-v1.
            if ((inEdge.Vertex1Id == Vertex1Id && inEdge.Vertex2Id == Vertex2Id)
                || (inEdge.Vertex2Id == Vertex1Id && inEdge.Vertex1Id == Vertex2Id))
            {
                return 0;
            }
            else if ((inEdge.Vertex1Id == Vertex2Id && inEdge.Vertex2Id == Vertex3Id)
                || (inEdge.Vertex2Id == Vertex2Id && inEdge.Vertex1Id == Vertex3Id))
            {
                return 1;
            }
            else if ((inEdge.Vertex1Id == Vertex3Id && inEdge.Vertex2Id == Vertex1Id)
                || (inEdge.Vertex2Id == Vertex3Id && inEdge.Vertex1Id == Vertex1Id))
            {
                return 2;
            }
            return -1;
        }

        /// <summary>
        /// Returns the first edge of the facet.
        /// </summary>
        public MeshMakerEdge GetFirstEdge()
        {
            // The unoriented edges always put the smaller id first, so the shared side of two
            // neighbouring facets gives equal edges whatever their winding.
            bool swap = Vertex1Id > Vertex2Id;
            return new MeshMakerEdge(swap ? Vertex2Id : Vertex1Id,
                                     swap ? Vertex1Id : Vertex2Id);
        }

        /// <summary>
        /// Returns the second edge of the facet.
        /// </summary>
        public MeshMakerEdge GetSecondEdge()
        {
            bool swap = Vertex2Id > Vertex3Id;
            return new MeshMakerEdge(swap ? Vertex3Id : Vertex2Id,
                                     swap ? Vertex2Id : Vertex3Id);
        }

        /// <summary>
        /// Returns the third edge of the facet.
        /// </summary>
        public MeshMakerEdge GetThirdEdge()
        {
            bool swap = Vertex3Id > Vertex1Id;
            return new MeshMakerEdge(swap ? Vertex1Id : Vertex3Id,
                                     swap ? Vertex3Id : Vertex1Id);
        }

        /// <summary>
        /// Returns the first oriented edge of the facet.
        /// </summary>
        public MeshMakerEdge GetFirstOrientedEdge()
        {
            // Oriented edges keep the facet winding, so a shared side comes out reversed between
            // two facets wound the same way.
            return new MeshMakerEdge(Vertex1Id, Vertex2Id);
        }

        /// <summary>
        /// Returns the second oriented edge of the facet.
        /// </summary>
        public MeshMakerEdge GetSecondOrientedEdge()
        {
            return new MeshMakerEdge(Vertex2Id, Vertex3Id);
        }

        /// <summary>
        /// Returns the third oriented edge of the facet.
        /// </summary>
        public MeshMakerEdge GetThirdOrientedEdge()
        {
            return new MeshMakerEdge(Vertex3Id, Vertex1Id);
        }

        /// <summary>
        /// Equality of objects.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is MeshMakerFacet && Equals((MeshMakerFacet)obj);
        }

        /// <summary>
        /// Equality of objects.
        /// </summary>
        public bool Equals(MeshMakerFacet other)
        {
            // Equality depends on order: the same three ids rotated make a different facet, even
            // though the XOR hash is the same for them.
            return Vertex1Id == other.Vertex1Id && Vertex2Id == other.Vertex2Id && Vertex3Id == other.Vertex3Id;
        }

        /// <summary>
        /// Get HashCode
        /// </summary>
        public override int GetHashCode()
        {
            // XOR does not depend on order, so rotations and permutations land in the same bucket;
            // it is still consistent with Equals.
            return Vertex1Id ^ Vertex2Id ^ Vertex3Id;
        }

        /// <summary>
        /// Equality of objects.
        /// </summary>
        public static bool operator ==(MeshMakerFacet inFacet1, MeshMakerFacet inFacet2)
        {
            return inFacet1.Equals(inFacet2);
        }

        /// <summary>
        /// Difference of objects.
        /// </summary>
        public static bool operator !=(MeshMakerFacet inFacet1, MeshMakerFacet inFacet2)
        {
            return !inFacet1.Equals(inFacet2);
        }
    }
}
