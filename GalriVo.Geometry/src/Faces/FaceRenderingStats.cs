namespace GalriVo.Geometry.Faces
{
    /// <summary>
    /// Statistics about visible representation of this face.
    /// </summary>
    public struct FaceRenderingStats
    {
        /// <summary>
        /// Index of the face in the shape
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Number of triangle in the face
        /// </summary>
        public int TrianglesCount { get; set; }

        /// <summary>
        /// Number of vertex in the face (may duplicate vertex of multiple triangles)
        /// </summary>
        public int VertexesCount { get; set; }

        /// <summary>
        /// Surface of the face in mm²
        /// </summary>
        public double Area { get; set; }

        /// <summary>
        /// Empty stats
        /// </summary>
        public static readonly FaceRenderingStats Empty = new FaceRenderingStats { Index = -1, TrianglesCount = -1, VertexesCount = -1, Area = 0 };
    }
}
