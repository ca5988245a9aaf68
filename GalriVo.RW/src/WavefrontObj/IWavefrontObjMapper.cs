namespace GalriVo.RW.WavefrontObj
{
    /// <summary>
    /// Receives the meshes WavefrontObjReader reads: for each object, its positions, normals,
    /// texture coordinates and triangle indices (one index for all three, 0-based).
    /// WavefrontObjMapperStore gives the one in use.
    /// </summary>
    public interface IWavefrontObjMapper
    {
        /// <summary>Begins an object; what follows belongs to it until the next AddObject.</summary>
        void AddObject(WavefrontObjFile inWavefrontObjFile, string? inObjectName);

        /// <summary>Announces the number of positions of the current object.</summary>
        void GrowPositions(WavefrontObjFile inWavefrontObjFile, int inSize);

        /// <summary>Adds a position to the current object.</summary>
        void SetPosition(WavefrontObjFile inWavefrontObjFile, float inX, float inY, float inZ);

        /// <summary>Announces the number of normals of the current object.</summary>
        void GrowNormals(WavefrontObjFile inWavefrontObjFile, int inSize);

        /// <summary>Adds a normal to the current object.</summary>
        void SetNormal(WavefrontObjFile inWavefrontObjFile, float inX, float inY, float inZ);

        /// <summary>Announces the number of texture coordinates of the current object.</summary>
        void GrowTextureCoordinates(WavefrontObjFile inWavefrontObjFile, int inSize);

        /// <summary>Adds texture coordinates to the current object.</summary>
        void SetTextureCoordinates(WavefrontObjFile inWavefrontObjFile, float inU, float inV);

        /// <summary>Announces the number of triangle indices (three per triangle) of the current object.</summary>
        void GrowTriangleIndices(WavefrontObjFile inWavefrontObjFile, int inSize);

        /// <summary>Adds a triangle to the current object.</summary>
        void SetTriangleIndices(WavefrontObjFile inWavefrontObjFile, int inId1, int inId2, int inId3);

        /// <summary>The name to give an object the file leaves unnamed, or null.</summary>
        string? GetObjectName();
    }
}
