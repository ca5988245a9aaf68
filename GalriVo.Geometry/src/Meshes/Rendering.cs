/*
 * Holds a rendering mesh together with a browser that maps face numbers to triangle numbers, and
 * serializes both under the names "Mesh" and "Brower". Building starts with GrowAndFillVertexList,
 * which creates the mesh and one vertex array in the chosen layout. The other GrowAndFill and Set
 * methods then fill the triangle index, edge and box data of that mesh. Per-face work asks the
 * browser for a face's triangle numbers and multiplies each by three to reach the triangle's three
 * slots in TriangleIndices. It then reads or writes the vertices those slots name. Color-based
 * texture coordinates, UV ranges and UV shifts are all built on that path, so the browser and the
 * mesh must describe the same triangles.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using GalriVo.Base.Context;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.Meshes
{
    /// <summary>
    /// A serializable rendering.
    /// </summary>
    public sealed class Rendering : IWritable, IKnownObject, IReadable
    {
        #region Members

        // constants
        private static readonly Guid TypeIdentifier = new Guid("B25B1A98-FE97-44E9-9BCB-CA0AF2D8BD09");

        // datamembers
        public RenderingMesh Mesh;
        /// <summary>
        /// Face lookups in every UV method go through this browser, and the triangle numbers it
        /// returns index Mesh.TriangleIndices in steps of three, so it must stay in step with Mesh;
        /// it is written and read right after Mesh.
        /// </summary>
        public MeshBrowser Brower;

        #endregion

        #region Methods

        /// <summary>
        /// Compute the texture coordinates of the shape's faces thanks to this shape's default color.
        /// </summary>
        /// <param name="inShapeColor">The shape's default color.</param>
        public void ComputeTextureCoordinatesFromFacesColor<TFace>(List<TFace> inFaceList, Color inShapeColor = null) where TFace : IFace
        {
            // Without a browser the method returns at once and leaves every vertex as it was, even
            // in the uniform-color case that would not need it.
            MeshBrowser meshBrowser = Brower;
            if (meshBrowser == null)
            {
                return;
            }

            // A null shape color falls back to white, and the same fallback later stands in for
            // any face whose own color is null.
            Color defaultColor = inShapeColor ?? Color.White;

            // The flag stays true when every face color is null or equal to the default; for
            // example, with default white, face colors [null, white, red] clear it at red and stop
            // the scan.
            bool shapeColorIsDefault = true;

            for (int i = 0; i < inFaceList.Count; ++i)
            {
                Color faceColor = inFaceList[i].Color;

                if (faceColor != null && !faceColor.Equals(defaultColor))
                {
                    shapeColorIsDefault = false;
                    break;
                }
            }

            // When all faces share the default color, a single UV pair is written to the whole
            // vertex array, which skips the browser and the triangle lookups.
            if (shapeColorIsDefault)
            {
                // The color is turned into one (u, v) pair, and that pair is written unchanged to
                // every vertex below.
                PointF2D texture_coordinates = WithFacesShape.GetTextureCoordinates(defaultColor);
                float u = texture_coordinates.X;
                float v = texture_coordinates.Y;

                // The branch is chosen by the mesh's vertex layout because each layout keeps its
                // vertices in its own array.
                switch (Mesh.VertexSize)
                {
                    // In the 12-, 16- and 24-byte layouts this branch returns without writing any
                    // UV.
                    case RenderingVertexSize.Bytes12:
                        //compute for Vertex12 use colored shader
                        return;
                    case RenderingVertexSize.Bytes16:
                        //compute for Vertex16 use textured shader
                        return;
                    case RenderingVertexSize.Bytes24:
                        return;
                    case RenderingVertexSize.Bytes32:
                        // Every vertex in the array is set, including vertices that no listed face
                        // references.
                        var vertexes32 = Mesh.Vertexes32;

                        for (int i = 0; i < vertexes32.Length; ++i)
                        {
                            vertexes32[i].SetUV(u, v);
                        }
                        return;
                    case RenderingVertexSize.Bytes40:
                        var vertexes40 = Mesh.Vertexes40;

                        for (int i = 0; i < vertexes40.Length; ++i)
                        {
                            vertexes40[i].SetUV(u, v);
                        }
                        return;
                    case RenderingVertexSize.Bytes48:
                        var vertexes48 = Mesh.Vertexes48;

                        for (int i = 0; i < vertexes48.Length; ++i)
                        {
                            vertexes48[i].SetUV(u, v);
                        }
                        return;
                }

                // A layout value not handled by the switch also returns without change.
                return;
            }

            // The per-face path is reached only when at least one face has a non-null color that
            // differs from the default.
            var triangleIndexes = Mesh.TriangleIndices;

            for (int faceIndex = 0; faceIndex < inFaceList.Count; ++faceIndex)
            {
                // The face index is the position in inFaceList, so the list must be in the
                // browser's face order; faces the browser does not know are skipped and their
                // vertices are left as they were.
                if (!meshBrowser.TryGetFaceTrianglesIndicesByFaceIndex(faceIndex, out int[] trianglesIndices))
                    continue;

                TFace face = inFaceList[faceIndex];

                Color faceColor = face.Color;

                // Each face gets the UV pair of its own color, or of the default when its color is
                // null.
                PointF2D texture_coordinates = WithFacesShape.GetTextureCoordinates(faceColor ?? defaultColor);
                float u = texture_coordinates.X;
                float v = texture_coordinates.Y;

                int triangleIndicesLength = trianglesIndices.Length;
                for (int j = 0; j < triangleIndicesLength; ++j)
                {
                    // Triangle t occupies slots 3t, 3t+1 and 3t+2 of the index array; for example,
                    // triangle 5 reads slots 15, 16 and 17.
                    int indice1 = trianglesIndices[j] * 3;

                    int position1Index = triangleIndexes[indice1];
                    int position2Index = triangleIndexes[indice1 + 1];
                    int position3Index = triangleIndexes[indice1 + 2];

                    // A vertex shared by faces of different colors ends with the UV of the face
                    // processed last, because later faces overwrite earlier ones.
                    SetUV(position1Index, u, v);
                    SetUV(position2Index, u, v);
                    SetUV(position3Index, u, v);
                }
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Rendering"/> class.
        /// </summary>
        public Rendering()
        {
            // Both start null, so GrowAndFillVertexList must run before the other fill and set
            // methods, and a browser must be assigned before any per-face UV method is used.
            Mesh = null;
            Brower = null;
        }

        /// <summary>
        /// Used by the reader delegate below; it reads the same two names, in the same order, that
        /// Write emits.
        /// </summary>
        private Rendering(IReader inReader)
        {
            Mesh = inReader.ReadReadable<RenderingMesh>("Mesh");
            Brower = inReader.ReadReadable<MeshBrowser>("Brower");
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Replaces Mesh with a new one rather than growing the existing one, so any triangle
        /// indices, edge data or box set earlier are dropped. Only the array for the chosen layout
        /// is allocated, with inSize default elements. A layout not listed leaves every vertex
        /// array null.
        /// </summary>
        public void GrowAndFillVertexList(int inSize, RenderingVertexSize inVertexSize)
        {
            Mesh = new RenderingMesh { VertexSize = inVertexSize };
            switch (inVertexSize)
            {
                case RenderingVertexSize.Bytes12:
                    Mesh.Vertexes12 = new RenderingVertex12[inSize];
                    break;
                case RenderingVertexSize.Bytes24:
                    Mesh.Vertexes24 = new RenderingVertex24[inSize];
                    break;
                case RenderingVertexSize.Bytes32:
                    Mesh.Vertexes32 = new RenderingVertex32[inSize];
                    break;
                case RenderingVertexSize.Bytes40:
                    Mesh.Vertexes40 = new RenderingVertex40[inSize];
                    break;
                case RenderingVertexSize.Bytes48:
                    Mesh.Vertexes48 = new RenderingVertex48[inSize];
                    break;
                case RenderingVertexSize.Bytes16:
                    Mesh.Vertexes16 = new RenderingColoredVertex16[inSize];
                    break;
            }
        }

        /// <summary>
        /// The size counts slots, three per triangle; for example, four triangles need 12.
        /// </summary>
        public void GrowAndFillTriangleIndicesList(int inSize)
            => Mesh.TriangleIndices = new int[inSize];

        /// <summary>
        /// Like the methods around it, this needs GrowAndFillVertexList to have created Mesh first.
        /// </summary>
        public void GrowAndFillEdgeVertexList(int inSize)
            => Mesh.EdgeVertexes = new RenderingVertex12[inSize];

        public void GrowAndFillEdgeIndicesList(int inSize)
            => Mesh.EdgeIndices = new int[inSize];

        /// <summary>
        /// Each overload writes only to the array of its own vertex type, so it works only when
        /// GrowAndFillVertexList was called with the matching layout; the other arrays of a new
        /// mesh are null.
        /// </summary>
        public void SetVertex(int inId, RenderingVertex12 inVertex)
            => Mesh.Vertexes12[inId] = inVertex;

        public void SetVertex(int inId, RenderingVertex24 inVertex)
            => Mesh.Vertexes24[inId] = inVertex;

        public void SetVertex(int inId, RenderingVertex32 inVertex)
            => Mesh.Vertexes32[inId] = inVertex;

        public void SetVertex(int inId, RenderingVertex40 inVertex)
            => Mesh.Vertexes40[inId] = inVertex;

        public void SetVertex(int inId, RenderingVertex48 inVertex)
            => Mesh.Vertexes48[inId] = inVertex;

        public void SetVertex(int inId, RenderingColoredVertex16 inVertex)
            => Mesh.Vertexes16[inId] = inVertex;

        /// <summary>
        /// inId is the first slot, not the triangle number; to fill triangle t pass 3t, for example
        /// slots 6, 7 and 8 for triangle 2.
        /// </summary>
        public void SetTriangleIndices(int inId, int inPosition1Indix, int inPosition2Indix, int inPosition3Indix)
        {
            Mesh.TriangleIndices[inId] = inPosition1Indix;
            Mesh.TriangleIndices[inId + 1] = inPosition2Indix;
            Mesh.TriangleIndices[inId + 2] = inPosition3Indix;
        }

        public void SetEdgeVertex(int inId, RenderingVertex12 inVertex)
            => Mesh.EdgeVertexes[inId] = inVertex;

        /// <summary>
        /// Edges take two slots each, so inId is the first of the pair; edge e is written by
        /// passing 2e.
        /// </summary>
        public void SetEdgeIndices(int inId, int inPosition1Indix, int inPosition2Indix)
        {
            Mesh.EdgeIndices[inId] = inPosition1Indix;
            Mesh.EdgeIndices[inId + 1] = inPosition2Indix;
        }

        public void SetMeshBox(RangeF3D inMeshBox)
            => Mesh.MeshBox = inMeshBox;

        #region Mesh methods

        /// <summary>
        /// Gets XYZ
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void GetXYZ(int inId, out float outX, out float outY, out float outZ) => Mesh.GetPosition(inId, out outX, out outY, out outZ);

        /// <summary>
        /// Sets XYZ
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetXYZ(int inId, float inX, float inY, float inZ) => Mesh.SetXYZ(inId, inX, inY, inZ);

        /// <summary>
        /// Gets PQR
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void GetPQR(int inId, out float outP, out float outQ, out float outR) => Mesh.GetNormal(inId, out outP, out outQ, out outR);

        /// <summary>
        /// Sets PQR
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetPQR(int inId, float inP, float inQ, float inR) => Mesh.SetPQR(inId, inP, inQ, inR);

        /// <summary>
        /// Gets UV
        /// </summary>
        public void GetUV(int inId, out float outU, out float outV) => Mesh.GetUV(inId, out outU, out outV);

        /// <summary>
        /// Sets UV
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetUV(int inId, float inU, float inV) => Mesh.SetUV(inId, inU, inV);

        /// <summary>
        /// Sets UV2
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetU2V2(int inId, float inU2, float inV2) => Mesh.SetU2V2(inId, inU2, inV2);

        /// <summary>
        /// Sets UV3
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetU3V3(int inId, float inU3, float inV3) => Mesh.SetU3V3(inId, inU3, inV3);

        /// <summary>
        /// Sets TriangleIndices
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTriangleIndices(int[] inIndices) => Mesh.TriangleIndices = inIndices;

        /// <summary>
        /// Sets EdgeVertexes
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetEdgeVertex(int inId, float inX, float inY, float inZ) => Mesh.SetEdgeVertex(inId, inX, inY, inZ);

        /// <summary>
        /// Sets EdgeIndices
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetEdgeIndices(int[] inIndices) => Mesh.EdgeIndices = inIndices;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ShiftVertexesAlongNormals(float inDistance) => Mesh.ShiftVertexesAlongNormals(inDistance);

        #endregion

        #region UV

        /// <summary>
        /// Gives the smallest box holding the UV of every vertex in the face's triangles. An
        /// unknown face yields RangeF2D.Empty. The 32-, 40- and 48-byte branches share the same
        /// logic. Brower is used without a null check here, so it must be set.
        /// </summary>
        public RangeF2D ComputeFaceUVRange(int inFaceId)
        {
            RangeF2D result = RangeF2D.Empty;

            if (!Brower.TryGetFaceTrianglesIndicesByFaceIndex(inFaceId, out int[] trianglesIndices))
            {
                return result;
            }

            // Only the 32-, 40- and 48-byte layouts produce a range; the other listed layouts and
            // any unlisted value throw NotImplementedException.
            switch (Mesh.VertexSize)
            {
                case RenderingVertexSize.Bytes12:
                    //compute for Vertex12 use colored shader
                    throw new NotImplementedException();
                case RenderingVertexSize.Bytes16:
                    //compute for Vertex16 use textured shader
                    throw new NotImplementedException();
                case RenderingVertexSize.Bytes24:
                    // compute for vertex24 dont use uv
                    throw new NotImplementedException();
                case RenderingVertexSize.Bytes32:
                    var vertexes32 = Mesh.Vertexes32;
                    // A null or empty vertex array leaves the result as RangeF2D.Empty.
                    if (vertexes32 == null || vertexes32.Length == 0)
                    {
                        break;
                    }
                    for (int j = 0; j < trianglesIndices.Length; ++j)
                    {
                        // The face's triangle number is turned into its first slot in the shared
                        // index array.
                        int indice1 = trianglesIndices[j] * 3;

                        int position1Index = Mesh.TriangleIndices[indice1];
                        int position2Index = Mesh.TriangleIndices[indice1 + 1];
                        int position3Index = Mesh.TriangleIndices[indice1 + 2];

                        RenderingVertex32 vertex = vertexes32[position1Index];
                        // The first corner of the first triangle starts a zero-size range at its
                        // own UV, and every later corner only extends it. For example, corners
                        // with U values 0.2, 0.5 and 0.3 give a U span from 0.2 to 0.5.
                        if (j == 0)
                        {
                            result = new RangeF2D(vertex.U, vertex.U, vertex.V, vertex.V);
                        }
                        else
                        {
                            result.Extend(vertex.U, vertex.V);
                        }

                        // The second and third corners always extend the range, including in the
                        // first triangle.
                        vertex = vertexes32[position2Index];
                        result.Extend(vertex.U, vertex.V);

                        vertex = vertexes32[position3Index];
                        result.Extend(vertex.U, vertex.V);
                    }
                    break;
                case RenderingVertexSize.Bytes40:
                    // The same range logic is applied to the 40-byte layout.
                    var vertexes40 = Mesh.Vertexes40;
                    if (vertexes40 == null || vertexes40.Length == 0)
                    {
                        break;
                    }
                    for (int j = 0; j < trianglesIndices.Length; ++j)
                    {
                        int indice1 = trianglesIndices[j] * 3;

                        int position1Index = Mesh.TriangleIndices[indice1];
                        int position2Index = Mesh.TriangleIndices[indice1 + 1];
                        int position3Index = Mesh.TriangleIndices[indice1 + 2];

                        RenderingVertex40 vertex = vertexes40[position1Index];
                        if (j == 0)
                        {
                            result = new RangeF2D(vertex.U, vertex.U, vertex.V, vertex.V);
                        }
                        else
                        {
                            result.Extend(vertex.U, vertex.V);
                        }

                        vertex = vertexes40[position2Index];
                        result.Extend(vertex.U, vertex.V);

                        vertex = vertexes40[position3Index];
                        result.Extend(vertex.U, vertex.V);
                    }
                    break;
                case RenderingVertexSize.Bytes48:
                    // The same range logic is applied to the 48-byte layout.
                    var vertexes48 = Mesh.Vertexes48;
                    if (vertexes48 == null || vertexes48.Length == 0)
                        break;

                    for (int j = 0; j < trianglesIndices.Length; ++j)
                    {
                        int indice1 = trianglesIndices[j] * 3;

                        int position1Index = Mesh.TriangleIndices[indice1];
                        int position2Index = Mesh.TriangleIndices[indice1 + 1];
                        int position3Index = Mesh.TriangleIndices[indice1 + 2];

                        RenderingVertex48 vertex = vertexes48[position1Index];
                        if (j == 0)
                        {
                            result = new RangeF2D(vertex.U, vertex.U, vertex.V, vertex.V);
                        }
                        else
                        {
                            result.Extend(vertex.U, vertex.V);
                        }

                        vertex = vertexes48[position2Index];
                        result.Extend(vertex.U, vertex.V);

                        vertex = vertexes48[position3Index];
                        result.Extend(vertex.U, vertex.V);
                    }
                    break;
                // Any unlisted layout also throws rather than returning an empty range.
                default:
                    throw new NotImplementedException();
            }

            return result;
        }

        /// <summary>
        /// Works like ComputeFaceUVRange but reads the second coordinate set (U2, V2), which only
        /// the 40- and 48-byte layouts supply here. The other layouts throw
        /// NotImplementedException, and an unknown face gives RangeF2D.Empty.
        /// </summary>
        public RangeF2D ComputeFaceUV2Range(int inFaceId)
        {
            RangeF2D result = RangeF2D.Empty;

            if (!Brower.TryGetFaceTrianglesIndicesByFaceIndex(inFaceId, out int[] trianglesIndices))
            {
                return result;
            }

            switch (Mesh.VertexSize)
            {
                case RenderingVertexSize.Bytes12:
                case RenderingVertexSize.Bytes24:
                case RenderingVertexSize.Bytes32:
                    throw new NotImplementedException();
                case RenderingVertexSize.Bytes40:
                    // Only a null array is tested here, and in that case Empty is returned.
                    if (Mesh.Vertexes40 == null) break;
                    for (int j = 0; j < trianglesIndices.Length; ++j)
                    {
                        int indice1 = trianglesIndices[j] * 3;

                        int position1Index = Mesh.TriangleIndices[indice1];
                        int position2Index = Mesh.TriangleIndices[indice1 + 1];
                        int position3Index = Mesh.TriangleIndices[indice1 + 2];

                        RenderingVertex40 vertex = Mesh.Vertexes40[position1Index];
                        if (j == 0)
                        {
                            result = new RangeF2D(vertex.U2, vertex.U2, vertex.V2, vertex.V2);
                        }
                        else
                        {
                            result.Extend(vertex.U2, vertex.V2);
                        }

                        vertex = Mesh.Vertexes40[position2Index];
                        result.Extend(vertex.U2, vertex.V2);

                        vertex = Mesh.Vertexes40[position3Index];
                        result.Extend(vertex.U2, vertex.V2);
                    }
                    break;
                case RenderingVertexSize.Bytes48:
                    if (Mesh.Vertexes48 == null) break;
                    for (int j = 0; j < trianglesIndices.Length; ++j)
                    {
                        int indice1 = trianglesIndices[j] * 3;

                        int position1Index = Mesh.TriangleIndices[indice1];
                        int position2Index = Mesh.TriangleIndices[indice1 + 1];
                        int position3Index = Mesh.TriangleIndices[indice1 + 2];

                        RenderingVertex48 vertex = Mesh.Vertexes48[position1Index];
                        if (j == 0)
                        {
                            result = new RangeF2D(vertex.U2, vertex.U2, vertex.V2, vertex.V2);
                        }
                        else
                        {
                            result.Extend(vertex.U2, vertex.V2);
                        }

                        vertex = Mesh.Vertexes48[position2Index];
                        result.Extend(vertex.U2, vertex.V2);

                        vertex = Mesh.Vertexes48[position3Index];
                        result.Extend(vertex.U2, vertex.V2);
                    }
                    break;
                case RenderingVertexSize.Bytes16:
                    throw new NotImplementedException();
                default:
                    throw new NotImplementedException();
            }

            return result;
        }

        /// <summary>
        /// Adds the same offset to the UV of every distinct vertex in the face's triangles. It
        /// returns quietly for a face the browser does not know, and also when the layout's array
        /// is null or empty.
        /// </summary>
        public void ShiftFaceUV(int inFaceId, float inShiftU, float inShiftV)
        {
            if (!Brower.TryGetFaceTrianglesIndicesByFaceIndex(inFaceId, out int[] trianglesIndices))
            {
                return;
            }

            switch (Mesh.VertexSize)
            {
                case RenderingVertexSize.Bytes12:
                    //compute for Vertex12 use colored shader
                    throw new NotImplementedException();
                case RenderingVertexSize.Bytes16:
                    //compute for Vertex16 use textured shader
                    throw new NotImplementedException();
                case RenderingVertexSize.Bytes24:
                    // compute for vertex24 dont use uv
                    throw new NotImplementedException();
                case RenderingVertexSize.Bytes32:
                    var vertexes32 = Mesh.Vertexes32;
                    if (vertexes32 == null || vertexes32.Length == 0)
                    {
                        break;
                    }
                    // GetFaceVertexIndices removes duplicates first. For example, with a shift of
                    // (0.1, 0), a vertex shared by two triangles of the face moves by 0.1, not
                    // 0.2.
                    foreach (int position1Index in GetFaceVertexIndices(trianglesIndices))
                    {
                        // Each vertex of the face's triangles is shifted once, even when several
                        // triangles share it.

                        RenderingVertex32 vertex = vertexes32[position1Index];
                        vertex.U += inShiftU;
                        vertex.V += inShiftV;

                        // The changed vertex is written back into the mesh array at the same
                        // index.
                        Mesh.Vertexes32[position1Index] = vertex;
                    }
                    // Return after a successful shift; the break above is taken only when there is
                    // no vertex data.
                    return;
                case RenderingVertexSize.Bytes40:
                    var vertexes40 = Mesh.Vertexes40;
                    if (vertexes40 == null || vertexes40.Length == 0)
                    {
                        break;
                    }
                    foreach (int position1Index in GetFaceVertexIndices(trianglesIndices))
                    {
                        RenderingVertex40 vertex = vertexes40[position1Index];
                        vertex.U += inShiftU;
                        vertex.V += inShiftV;

                        Mesh.Vertexes40[position1Index] = vertex;
                    }
                    return;
                case RenderingVertexSize.Bytes48:
                    var vertexes48 = Mesh.Vertexes48;
                    if (vertexes48 == null || vertexes48.Length == 0)
                    {
                        break;
                    }
                    foreach (int position1Index in GetFaceVertexIndices(trianglesIndices))
                    {
                        RenderingVertex48 vertex = vertexes48[position1Index];
                        vertex.U += inShiftU;
                        vertex.V += inShiftV;

                        Mesh.Vertexes48[position1Index] = vertex;
                    }
                    return;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Shifts the second coordinate set (U2, V2) in the same way as ShiftFaceUV, for the 40-
        /// and 48-byte layouts only. It skips an unknown face and a null or empty array, and throws
        /// for every other layout.
        /// </summary>
        public void ShiftFaceUV2(int inFaceId, float inShiftU, float inShiftV)
        {
            if (!Brower.TryGetFaceTrianglesIndicesByFaceIndex(inFaceId, out int[] trianglesIndices))
            {
                return;
            }

            switch (Mesh.VertexSize)
            {
                case RenderingVertexSize.Bytes12:
                case RenderingVertexSize.Bytes24:
                case RenderingVertexSize.Bytes32:
                    throw new NotImplementedException();
                case RenderingVertexSize.Bytes40:
                    if (Mesh.Vertexes40 == null || Mesh.Vertexes40.Length == 0)
                    {
                        break;
                    }
                    foreach (int position1Index in GetFaceVertexIndices(trianglesIndices))
                    {
                        RenderingVertex40 vertex = Mesh.Vertexes40[position1Index];
                        vertex.U2 += inShiftU;
                        vertex.V2 += inShiftV;

                        Mesh.Vertexes40[position1Index] = vertex;
                    }
                    return;
                case RenderingVertexSize.Bytes48:
                    if (Mesh.Vertexes48 == null || Mesh.Vertexes48.Length == 0)
                    {
                        break;
                    }
                    foreach (int position1Index in GetFaceVertexIndices(trianglesIndices))
                    {
                        RenderingVertex48 vertex = Mesh.Vertexes48[position1Index];
                        vertex.U2 += inShiftU;
                        vertex.V2 += inShiftV;

                        Mesh.Vertexes48[position1Index] = vertex;
                    }
                    return;
                case RenderingVertexSize.Bytes16:
                    throw new NotImplementedException();
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Collects the distinct vertex indices named by the given triangles. For example,
        /// triangles 0 and 1 with index data [0,1,2, 2,1,3] give {0,1,2,3}. The result is
        /// unordered, so callers must not depend on the order of their visits.
        /// </summary>
        private HashSet<int> GetFaceVertexIndices(int[] inTrianglesIndices)
        {
            var result = new HashSet<int>();
            foreach (int triangleIndex in inTrianglesIndices)
            {
                int indice1 = triangleIndex * 3;
                result.Add(Mesh.TriangleIndices[indice1]);
                result.Add(Mesh.TriangleIndices[indice1 + 1]);
                result.Add(Mesh.TriangleIndices[indice1 + 2]);
            }
            return result;
        }

        #endregion

        /// <summary>
        /// The index count is read before the mesh call, so the browser is given the count from
        /// before any change the mesh's own MakeTwoSideRendering makes. Both must be non-null.
        /// </summary>
        public void MakeTwoSideRendering()
        {
            int indicesCount = Mesh.TriangleIndices.Length;
            Brower.MakeTwoSideRendering(indicesCount);
            Mesh.MakeTwoSideRendering();
        }
        #endregion

        #region IKnownObject Members

        /// <summary>
        /// Get the type identifier.
        /// </summary>
        /// <returns></returns>
        public Guid GetTypeIdentifier() => TypeIdentifier;

        /// <summary>
        /// Gets a new instance of the type.
        /// </summary>
        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
            => () => new Rendering();

        /// <summary>
        /// Gets a new instance of the type from reader.
        /// </summary>
        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
            => (reader) => new Rendering(reader);

        /// <summary>
        /// Gets the toolbox item types.
        /// </summary>
        public Type[] GetKnownTypes()
            => new[] { typeof(Rendering) };

        #endregion

        #region IWritable Members

        /// <summary>
        /// Write to a serializer.
        /// </summary>
        /// <param name="inWriter"></param>
        public long Write(IWriter inWriter)
        {
            // The key names and their order must match the reads in Read and in the reader
            // constructor; the return value is the sum of what the two writes report.
            long written = inWriter.WriteWritable("Mesh", Mesh);
            written += inWriter.WriteWritable("Brower", Brower);
            return written;
        }

        /// <summary>
        /// Reads from reader.
        /// </summary>
        public void Read(IReader inReader)
        {
            // Replaces both fields from the reader; this does the same as the private reader
            // constructor, but on an existing instance.
            Mesh = inReader.ReadReadable<RenderingMesh>("Mesh");
            Brower = inReader.ReadReadable<MeshBrowser>("Brower");
        }

        /// <summary>
        /// Called after Read(...)
        /// </summary>
        /// <param name="inReader"></param>
        public void AfterRead(IReader inReader) { }

        #endregion
    }
}
