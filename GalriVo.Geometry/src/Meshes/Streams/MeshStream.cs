/*
 * Rebuilds an IWritableMesh from a byte stream written in 8-byte units, delivered in chunks whose
 * size is a multiple of 8. The layout is a 32-byte header of four 64-bit counts (positions,
 * triangle indices, normals, texture coordinates). After it come positions as three doubles each,
 * indices as one 64-bit integer each, normals as three doubles each and texture coordinates as two
 * doubles each. Each count sizes the mesh provider and fixes where the next section starts. The
 * shared position field lets a later Write call resume exactly where the previous chunk stopped,
 * even inside one vertex.
 */
using GalriVo.Base.Geometry;
using GalriVo.Base.Geometry.Meshes;
using GalriVo.Core.Types;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;

namespace GalriVo.Geometry.Meshes.Streams {
    public sealed class MeshStream : BaseMeshProviderStream<IWritableMesh> {
        /// <summary>
        /// Raised on each 8-byte step, carrying the progress as a percentage of the full stream
        /// length.
        /// </summary>
        public event ProgressChangedEventHandler WriteProgressChanged;

        public MeshStream(IWritableMesh inMesh) : base(inMesh) { }

        /// <summary>
        /// Sections are tested in stream order within one call, so a chunk that crosses a section
        /// boundary carries on into the next section once position reaches that section's start.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count) {
            // Every field is 8 bytes wide, so a chunk that is not a multiple of 8 would split a
            // value across calls.
            if ((count % 8) != 0) {
                throw new InvalidDataException("count must be a multiple of 8!");
            }
            // i counts the bytes consumed from this chunk, while position keeps the absolute
            // stream offset across calls.
            i = 0;
            //positionsCount
            if (position == 0) {
                int size = ReadCount(buffer, i + offset, 32, 24);
                meshProvider.SetPositionsCount(size);
                // Positions take 24 bytes each from offset 32; for example, 10 positions put the
                // triangle indices at 32 + 240 = 272.
                triangleIndicesPosition = 32 + size * 24;
                Increment();
                // Stops when the chunk is exhausted; the next call resumes at position 8 with the
                // next header count.
                if (i >= count || i + offset >= buffer.Length) return;
            }
            //triangleIndicesCount
            if (position == 8) {
                int size = ReadCount(buffer, i + offset, triangleIndicesPosition, 8);
                meshProvider.SetTriangleIndicesCount(size);
                normalPosition = triangleIndicesPosition + size * 8;
                Increment();
                if (i >= count || i + offset >= buffer.Length) return;
            }
            //normalsCount
            if (position == 16) {
                int size = ReadCount(buffer, i + offset, normalPosition, 24);
                meshProvider.SetNormalsCount(size);
                textureCoordinatePosition = normalPosition + size * 24;
                Increment();
                if (i >= count || i + offset >= buffer.Length) return;
            }
            //textureCoordinatesCount
            if (position == 24) {
                int size = ReadCount(buffer, i + offset, textureCoordinatePosition, 16);
                meshProvider.SetTextureCoordinatesCount(size);
                length = textureCoordinatePosition + size * 16;
                Increment();
                if (i >= count || i + offset >= buffer.Length) return;
            }
            //Positions
            if (position >= 32 && position < triangleIndicesPosition) {
                // This count was set on the provider by the header, so the header must arrive
                // before any element.
                int vertexCount = meshProvider.PositionsCount;
                int id = (int)(position - (32)) / 24;
                for (int j = id; j < vertexCount; j++) {
                    // Reads the current values first, so components not present in this chunk keep
                    // what an earlier call wrote.
                    meshProvider.GetPosition(j, out double x, out double y, out double z);
                    // Resumes mid-vertex: at position 88, id is (88 - 32) / 24 = 2 and the start
                    // component is (56 % 24) / 8 = 1, so reading restarts at y of vertex 2.
                    int startInVertex = j == id ? (int)((position - (32)) % 24) / 8 : 0;
                    for (int k = startInVertex; k < 3; k++) {
                        double val = BitConverter.ToDouble(buffer, i + offset);
                        Increment();
                        switch (k) {
                            case 0: x = val; break;
                            case 1: y = val; break;
                            case 2: z = val; break;
                        }
                        // A chunk that ends inside a vertex still stores the components read so
                        // far.
                        if (i >= count || i + offset >= buffer.Length) {
                            meshProvider.SetPosition(j, x, y, z);
                            return;
                        }
                    }
                    meshProvider.SetPosition(j, x, y, z);
                    if (i >= count || i + offset >= buffer.Length) return;
                }
            }
            //TriangleIndexes
            if (position >= triangleIndicesPosition && position < normalPosition) {
                int triangleIndexesCount = meshProvider.TriangleIndicesCount;
                int id = (int)(position - (triangleIndicesPosition)) / 8;
                for (int j = id; j < triangleIndexesCount; j++) {
                    // Each index is stored as 64 bits and narrowed to int.
                    int val = (int)BitConverter.ToInt64(buffer, i + offset);
                    Increment();
                    meshProvider.SetTriangleIndice(j, val);
                    if (i >= count || i + offset >= buffer.Length) return;
                }
            }
            //Normals
            if (position >= normalPosition && position < textureCoordinatePosition) {
                int normalsCount = meshProvider.NormalsCount;
                int id = (int)(position - normalPosition) / 24;
                for (int j = id; j < normalsCount; j++) {
                    meshProvider.GetNormal(j, out double x, out double y, out double z);
                    // Uses the same resumption rule as positions, measured from the start of the
                    // normals section.
                    int startInVertex = j == id ? (int)((position - normalPosition) % 24) / 8 : 0;
                    for (int k = startInVertex; k < 3; k++) {
                        double val = BitConverter.ToDouble(buffer, i + offset);
                        Increment();
                        switch (k) {
                            case 0: x = val; break;
                            case 1: y = val; break;
                            case 2: z = val; break;
                        }
                        if (i >= count || i + offset >= buffer.Length) {
                            meshProvider.SetNormal(j, x, y, z);
                            return;
                        }
                    }
                    meshProvider.SetNormal(j, x, y, z);
                    if (i >= count || i + offset >= buffer.Length) return;
                }
            }
            //TextureCoordinates
            if (position >= textureCoordinatePosition && position < length) {
                int textureCoordinatesCount = meshProvider.TextureCoordinatesCount;
                int id = (int)(position - textureCoordinatePosition) / 16;
                for (int j = id; j < textureCoordinatesCount; j++) {
                    meshProvider.GetTextureCoordinate(j, out double u, out double v);
                    // Texture coordinates are 16 bytes each, so the start component is 0 for u or
                    // 1 for v.
                    int startInVertex = j == id ? (int)((position - textureCoordinatePosition) % 16) / 8 : 0;
                    for (int k = startInVertex; k < 2; k++) {
                        double val = BitConverter.ToDouble(buffer, i + offset);
                        Increment();
                        switch (k) {
                            case 0: u = val; break;
                            case 1: v = val; break;
                        }
                        if (i >= count || i + offset >= buffer.Length) {
                            meshProvider.SetTextureCoordinate(j, u, v);
                            return;
                        }
                    }
                    meshProvider.SetTextureCoordinate(j, u, v);
                    if (i >= count || i + offset >= buffer.Length) return;
                }
            }
        }

        /// <summary>
        /// Reads a 64-bit count at index and rejects it if it is negative, if start is outside int
        /// range, or if start + size * elementSize would exceed int.MaxValue. For start 32 and
        /// elementSize 24, the largest accepted size is (int.MaxValue - 32) / 24.
        /// </summary>
        private static int ReadCount(byte[] buffer, int index, long start, long elementSize) {
            long size = BitConverter.ToInt64(buffer, index);
            if (size < 0 || start < 0 || start > int.MaxValue || size > (int.MaxValue - start) / elementSize) {
                throw new InvalidDataException("invalid element count in stream!");
            }
            return (int)size;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void Increment() {
            // Both counters move together by one 8-byte field per call.
            position += 8; i += 8;
            WriteProgressChanged?.Invoke(this, new ProgressChangedEventArgs(new ProgressValue((int)(position * 100 / length)), null));
        }

        /// <summary>
        /// Writes must arrive in stream order, because each call resumes from the stored position.
        /// </summary>
        public override bool CanSeek {
            get {
                return false;
            }
        }
        public override bool CanWrite {
            get {
                return true;
            }
        }
    }
}
