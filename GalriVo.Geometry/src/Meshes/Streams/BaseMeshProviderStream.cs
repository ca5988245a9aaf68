using GalriVo.Base.Geometry.Meshes;
using System;
using System.IO;

namespace GalriVo.Geometry.Meshes.Streams {
    /// <summary>
    /// A stream over the data of a mesh with double values, 8 bytes per value: the positions, triangle
    /// indices, normals and texture coordinates counts (Int64) at bytes 0, 8, 16 and 24, then the
    /// positions (3 doubles each) from byte 32, the triangle indices (Int64 each), the normals
    /// (3 doubles each) and the texture coordinates (2 doubles each).
    /// </summary>
    /// <typeparam name="TMeshProvider">The type of the mesh.</typeparam>
    public abstract class BaseMeshProviderStream<TMeshProvider> : Stream where TMeshProvider : IReadableMesh {
        /// <summary>
        /// The mesh read from or written to.
        /// </summary>
        protected readonly TMeshProvider meshProvider;

        /// <summary>
        /// The current position in the stream.
        /// </summary>
        protected long position;

        /// <summary>
        /// The index in the buffer of the current read or write call.
        /// </summary>
        protected int i;

        /// <summary>
        /// The length of the stream.
        /// </summary>
        protected long length;

        /// <summary>
        /// The position of the first triangle indice.
        /// </summary>
        protected int triangleIndicesPosition;

        /// <summary>
        /// The position of the first normal.
        /// </summary>
        protected int normalPosition;

        /// <summary>
        /// The position of the first texture coordinate.
        /// </summary>
        protected int textureCoordinatePosition;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseMeshProviderStream{TMeshProvider}"/> class
        /// at the start of the data of the mesh.
        /// </summary>
        /// <param name="inMeshProvider">The mesh.</param>
        protected BaseMeshProviderStream(TMeshProvider inMeshProvider) {
            meshProvider = inMeshProvider;
            position = 0;
            triangleIndicesPosition = 32 + inMeshProvider.PositionsCount * 24;
            normalPosition = triangleIndicesPosition + inMeshProvider.TriangleIndicesCount * 8;
            textureCoordinatePosition = normalPosition + inMeshProvider.NormalsCount * 24;
            length = textureCoordinatePosition + inMeshProvider.TextureCoordinatesCount * 16;
        }

        /// <inheritdoc />
        public override bool CanRead => true;

        /// <inheritdoc />
        public override long Length => length;

        /// <inheritdoc />
        public override long Position {
            get { return position; }
            set { throw new NotSupportedException(); }
        }

        /// <inheritdoc />
        public override void Flush() {
        }

        /// <inheritdoc />
        public override int Read(byte[] buffer, int offset, int count) {
            Span<byte> value = stackalloc byte[8];
            int read = 0;
            while (read < count && position < length) {
                int valueOffset = (int)(position % 8);
                GetValueBytes(position - valueOffset, value);
                int n = Math.Min(8 - valueOffset, count - read);
                value.Slice(valueOffset, n).CopyTo(buffer.AsSpan(offset + read, n));
                read += n;
                position += n;
            }
            return read;
        }

        /// <inheritdoc />
        public override long Seek(long offset, SeekOrigin origin) {
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public override void SetLength(long value) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the 8 bytes of the value that starts at the given position.
        /// </summary>
        private void GetValueBytes(long inStart, Span<byte> outBytes) {
            if (inStart < 32) {
                long count;
                switch (inStart) {
                    case 0: count = meshProvider.PositionsCount; break;
                    case 8: count = meshProvider.TriangleIndicesCount; break;
                    case 16: count = meshProvider.NormalsCount; break;
                    default: count = meshProvider.TextureCoordinatesCount; break;
                }
                BitConverter.TryWriteBytes(outBytes, count);
            }
            else if (inStart < triangleIndicesPosition) {
                int k = (int)((inStart - 32) / 8);
                meshProvider.GetPosition(k / 3, out double x, out double y, out double z);
                BitConverter.TryWriteBytes(outBytes, k % 3 == 0 ? x : (k % 3 == 1 ? y : z));
            }
            else if (inStart < normalPosition) {
                meshProvider.GetTriangleIndice((int)((inStart - triangleIndicesPosition) / 8), out int indice);
                BitConverter.TryWriteBytes(outBytes, (long)indice);
            }
            else if (inStart < textureCoordinatePosition) {
                int k = (int)((inStart - normalPosition) / 8);
                meshProvider.GetNormal(k / 3, out double x, out double y, out double z);
                BitConverter.TryWriteBytes(outBytes, k % 3 == 0 ? x : (k % 3 == 1 ? y : z));
            }
            else {
                int k = (int)((inStart - textureCoordinatePosition) / 8);
                meshProvider.GetTextureCoordinate(k / 2, out double u, out double v);
                BitConverter.TryWriteBytes(outBytes, k % 2 == 0 ? u : v);
            }
        }
    }
}
