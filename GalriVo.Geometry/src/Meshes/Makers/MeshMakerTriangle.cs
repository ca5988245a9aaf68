using System;

using GalriVo.Base.Geometry;
using GalriVo.Geometry.Curves;

namespace GalriVo.Geometry.Meshes.Makers
{
    /// <summary>
    /// An auxiliary structure for the generation of a Mesh.
    /// </summary>
    public sealed class MeshMakerTriangle : IEquatable<MeshMakerTriangle>
    {
        /// <summary>
        /// The first ppoint in the triangle.
        /// </summary>
        public readonly MeshMakerPoint Po1;

        /// <summary>
        /// The second ppoint in the triangle.
        /// </summary>
        public readonly MeshMakerPoint Po2;

        /// <summary>
        /// The third ppoint in the triangle.
        /// </summary>
        public readonly MeshMakerPoint Po3;

        /// <summary>
        /// Constructor by default.
        /// </summary>
        public MeshMakerTriangle(MeshMakerPoint inPo1, MeshMakerPoint inPo2, MeshMakerPoint inPo3)
        {
            Po1 = inPo1;
            Po2 = inPo2;
            Po3 = inPo3;
        }

        /// <summary>
        /// Equality of objects.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as MeshMakerTriangle);
        }

        /// <summary>
        /// Retrieves the Hash Code.
        /// </summary>
        public override int GetHashCode()
        {
            // XOR of the ids does not depend on point order, and it is consistent with the ordered
            // equality below.
            return Po1.Id ^ Po2.Id ^ Po3.Id;
        }

        /// <summary>
        /// Equality of objects.
        /// </summary>
        public bool Equals(MeshMakerTriangle other)
        {
            // Equality compares ids in order, not by reference; a null point in either triangle
            // throws here.
            return other != null
                && Po1.Id == other.Po1.Id
                && Po2.Id == other.Po2.Id
                && Po3.Id == other.Po3.Id;
        }

        /// <summary>
        /// Returns orientation
        /// </summary>
        public FacetOrientation GetOrientation()
        {
            // Orientation comes from the 2D parametric positions, not from the 3D points.
            return MeshMakerTriangulation.GetOrientation(Po1.Po2D, Po2.Po2D, Po3.Po2D);
        }
    }
}
