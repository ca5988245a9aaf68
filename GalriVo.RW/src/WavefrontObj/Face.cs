namespace GalriVo.RW.WavefrontObj
{
    /// <summary>
    /// One "f" statement: for each corner, the 0-based index of its position, and of its texture
    /// coordinates and normal (-1 when the corner gives none).
    /// </summary>
    internal class Face
    {
        public int[] positions;
        public int[] textureCoordinates;
        public int[] normals;

        public Face(int inCorners)
        {
            positions = new int[inCorners];
            textureCoordinates = new int[inCorners];
            normals = new int[inCorners];
        }

        /// <summary>Number of corners (3 for a triangle).</summary>
        public int Count => positions.Length;
    }
}
