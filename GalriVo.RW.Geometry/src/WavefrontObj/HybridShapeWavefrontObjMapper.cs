/*
 * Collects Wavefront OBJ reader callbacks into HybridShape meshes, one shape per object. AddObject
 * must run first for each object: it creates the shape, appends it to the file's Items and makes
 * it the target of every later call. Each Grow method replaces the matching list with a new empty
 * one of the given capacity. It therefore has to come before the Set calls that fill that list, or
 * earlier entries would be discarded. Values are stored exactly as the reader passes them.
 */
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Shapes;
using GalriVo.RW.WavefrontObj;
using System.Collections.Generic;
using GalriVo.Base.Geometry;

namespace GalriVo.RW.Geometry.WavefrontObj
{
    /// <summary>Wavefront obj mapper for recreating Hybrid shapes</summary>
    public sealed class HybridShapeWavefrontObjMapper : IWavefrontObjMapper
    {
        public void AddObject (WavefrontObjFile inWavefrontObjFile, string inObjectName)
        {
            // Later callbacks go to this shape until the next AddObject call.
            currentShape = new HybridShape () { UserName = inObjectName, Mesh = new GalriVo.Geometry.Meshes.MeshF () };
            inWavefrontObjFile.Items.Add (currentShape);
        }

        public void GrowPositions (WavefrontObjFile inWavefrontObjFile, int inSize)
        {
            currentShape.Mesh.Positions = new List<PointF> (inSize);
        }

        public void SetPosition (WavefrontObjFile inWavefrontObjFile, float inX, float inY, float inZ)
        {
            // Positions are stored without any unit scaling.
            currentShape.Mesh.Positions.Add (new PointF (inX, inY, inZ));
        }

        public void GrowNormals (WavefrontObjFile inWavefrontObjFile, int inSize)
        {
            currentShape.Mesh.Normals = new List<VectorF> (inSize);
        }

        public void SetNormal (WavefrontObjFile inWavefrontObjFile, float inX, float inY, float inZ)
        {
            currentShape.Mesh.Normals.Add (new VectorF (inX, inY, inZ));
        }

        public void GrowTextureCoordinates (WavefrontObjFile inWavefrontObjFile, int inSize)
        {
            currentShape.Mesh.TextureCoordinates = new List<PointF2D> (inSize);
        }

        public void SetTextureCoordinates (WavefrontObjFile inWavefrontObjFile, float inU, float inV)
        {
            currentShape.Mesh.TextureCoordinates.Add (new PointF2D (inU, inV));
        }

        public void GrowTriangleIndices (WavefrontObjFile inWavefrontObjFile, int inSize)
        {
            currentShape.Mesh.TriangleIndices = new List<int> (inSize);
        }

        /// <summary>
        /// Indices are stored as given, three per triangle, with no offset applied.
        /// </summary>
        public void SetTriangleIndices (WavefrontObjFile inWavefrontObjFile, int inId1, int inId2, int inId3)
        {
            currentShape.Mesh.TriangleIndices.Add (inId1);
            currentShape.Mesh.TriangleIndices.Add (inId2);
            currentShape.Mesh.TriangleIndices.Add (inId3);
        }

        public string GetObjectName ()
        {
            // No object name is supplied when writing.
            return null;
        }

        /// <summary>
        /// This is the shape being filled; it is null until the first AddObject call.
        /// </summary>
        private HybridShape currentShape;
    }

}
