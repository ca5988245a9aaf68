/*
 * Holds one triangle as three vertex ids, with value equality that compares the ids position by
 * position, so (1, 2, 3) and (2, 3, 1) are different facets.
 */
using System;

namespace GalriVo.Geometry.Algos
{
    public struct Facet : IEquatable<Facet>
    {
        public readonly int Vertex1Id;
        public readonly int Vertex2Id;
        public readonly int Vertex3Id;

        public Facet(int inVertex1Id, int inVertex2Id, int inVertex3Id)
        {
            this.Vertex1Id = inVertex1Id;
            this.Vertex2Id = inVertex2Id;
            this.Vertex3Id = inVertex3Id;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Facet))
                return false;

            return this.Equals((Facet)obj);
        }

        public bool Equals(Facet other)
        {
            return this.Vertex1Id == other.Vertex1Id &&
                   this.Vertex2Id == other.Vertex2Id &&
                   this.Vertex3Id == other.Vertex3Id;
        }

        public override int GetHashCode()
        {
            // XOR ignores order, so any reordering of the same ids gets the same hash while still
            // comparing unequal; (5, 5, 7) hashes as 7.
            return this.Vertex1Id ^ this.Vertex2Id ^ this.Vertex3Id;
        }

        public static bool operator==(Facet inFacet1, Facet inFacet2)
        {
            return inFacet1.Equals(inFacet2);
        }

        public static bool operator!=(Facet inFacet1, Facet inFacet2)
        {
            return !inFacet1.Equals(inFacet2);
        }
    }
}
