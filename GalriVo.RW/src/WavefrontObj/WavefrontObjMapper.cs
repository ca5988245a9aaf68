namespace GalriVo.RW.WavefrontObj
{
    /// <summary>
    /// Default mapper implemantation for the <see cref="WavefrontObjFile"/>.
    /// This implementation does nothing.
    /// </summary>
    class WavefrontObjMapper : IWavefrontObjMapper
    {
        
        #region Implementation of IWavefrontObjMapper interface


        /// <summary>
        /// Commands to add a new object to the mesh collection.
        /// </summary>
        /// <param name="inWavefrontObjFile">Reference to the <see cref="WavefrontObjFile"/>.</param>
        /// <param name="inObjectName">The object name from the file. Can be null.</param>
        public void AddObject(WavefrontObjFile inWavefrontObjFile, string? inObjectName)
        {
            // Nothing to do
        }

        /// <summary>
        /// Called when new data for the X,Y,Z (three components only)
        /// of a position have been allocated. The Current.TotalPositionPoints is
        /// always the previous value. The Size is the number
        /// to add to this number to get the new size.
        /// </summary>
        /// <param name="inWavefrontObjFile">Reference to the <see cref="WavefrontObjFile"/>.</param>
        /// <param name="inSize">Size to grow the arrays (to accomodate three floating point numbers per point).</param>
        public void GrowPositions(WavefrontObjFile inWavefrontObjFile, int inSize)
        {
            // Nothing to do
        }

        /// <summary>
        /// Called when a position is encountered (three float values)
        /// </summary>
        /// <param name="inWavefrontObjFile">Reference to the <see cref="WavefrontObjFile"/>.</param>
        /// <param name="inX">The value of X.</param>
        /// <param name="inY">The value of Y.</param>
        /// <param name="inZ">The value of Z.</param>
        public void SetPosition(WavefrontObjFile inWavefrontObjFile, float inX, float inY, float inZ)
        {
            // Nothing to do
        }

        /// <summary>
        /// Called when new data for the X,Y,Z (three components only)
        /// of a normal have been allocated. The Current.TotalNormalPoints is
        /// always the previous value. The Size is the number
        /// to add to this number to get the new size.
        /// </summary>
        /// <param name="inWavefrontObjFile">Reference to the <see cref="WavefrontObjFile"/>.</param>
        /// <param name="inSize">Size to grow the arrays (to accomodate three floating point numbers per normal).</param>
        public void GrowNormals(WavefrontObjFile inWavefrontObjFile, int inSize)
        {
            // Nothing to do
        }

        /// <summary>
        /// Called when a surface normal has been read in (three floating
        /// point values).
        /// </summary>
        /// <param name="inWavefrontObjFile">Reference to the <see cref="WavefrontObjFile"/>.</param>
        /// <param name="inX">The value of X.</param>
        /// <param name="inY">The value of Y.</param>
        /// <param name="inZ">The value of Z.</param>
        public void SetNormal(WavefrontObjFile inWavefrontObjFile, float inX, float inY, float inZ)
        {
            // Nothing to do
        }

        /// <summary>
        /// Called when new data for the S,T (two components only) of a
        /// texture coordinate have been allocated. The Scene.TotalTextureCoordPoints
        /// is always the previous value. The Size is the number to add
        /// to this number to get the new size.
        /// </summary>
        /// <param name="inWavefrontObjFile">Reference to the <see cref="WavefrontObjFile"/>.</param>
        /// <param name="inSize">Size to grow the arrays (to accomodate two floating point numbers per point).</param>
        public void GrowTextureCoordinates(WavefrontObjFile inWavefrontObjFile, int inSize)
        {
            // Nothing to do
        }

        /// <summary>
        /// Called when a texture coordinate (two floating point values)
        /// have been supplied.
        /// </summary>
        /// <param name="inWavefrontObjFile">Reference to the <see cref="WavefrontObjFile"/>.</param>
        /// <param name="inU">The value of U.</param>
        /// <param name="inV">The value of V.</param>
        public void SetTextureCoordinates(WavefrontObjFile inWavefrontObjFile, float inU, float inV)
        {
            // Nothing to do
        }

        /// <summary>
        /// <para>Called when new data for the first, second and third
        /// triangle point indicies have been allocated. The Current.TotalTriangleIndices
        /// is always the previous value. The Size is the number
        /// to add to this number to get the new size.</para>
        /// <para>If a value of zero is given as the Size, it indicates
        /// that all of the data can be discarded - including the material
        /// array, if it has been created - because this will be taken
        /// care of in SetMeshMaterialFaceIndices.</para>
        /// </summary>
        /// <param name="inWavefrontObjFile">Reference to the <see cref="WavefrontObjFile"/>.</param>
        /// <param name="inSize">Size to grow the arrays (to accomodate three integer point indices per point).</param>
        public void GrowTriangleIndices(WavefrontObjFile inWavefrontObjFile, int inSize)
        {
            // Nothing to do
        }

        /// <summary>
        /// Called when 3 triangle point indicies have been read in. The values passed in
        /// have already been converted into array index notation (ie, decremented 1).
        /// </summary>
        /// <param name="inWavefrontObjFile">Reference to the <see cref="WavefrontObjFile"/>.</param>
        /// <param name="inId1">The first index of the array to accept.</param>
        /// <param name="inId2">The second index of the array to accept.</param>
        /// <param name="inId3">The third index of the array to accept.</param>
        public void SetTriangleIndices(WavefrontObjFile inWavefrontObjFile, int inId1, int inId2, int inId3)
        {
            // Nothing to do
        }

        /// <summary>
        /// Get the object name (which may be null).
        /// </summary>
        /// <returns>Always null for this implementation.</returns>
        public string? GetObjectName()
        {
            // Every other member here ignores its input, so using this default mapper discards all
            // geometry that is read.
            return null;
        }
        #endregion
    }

}
