using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System;


namespace GalriVo.Base.Geometry.Meshes
{
    /// <summary>
    /// Represents a base geometric mesh with position, normals, texture coordinates and triangle indices.
    /// </summary>
    /// <typeparam name="TValue">The type of the position, normal and texture coordinates.</typeparam>
    public interface IReadableMeshBase<TValue>
    {
        /// <summary>
        /// Gets the positions count.
        /// </summary>
        int PositionsCount { get; }

        /// <summary>
        /// Gets the triangle indices count.
        /// </summary>
        int TriangleIndicesCount { get; }

        /// <summary>
        /// Gets the normals count.
        /// </summary>
        int NormalsCount { get; }

        /// <summary>
        /// Gets the texture coordinates count.
        /// </summary>
        int TextureCoordinatesCount { get; }

        /// <summary>
        /// Gets the position by index.
        /// </summary>
        /// <param name="inIndix">The index of the position.</param>
        /// <param name="outX">The X position value.</param>
        /// <param name="outY">The Y position value.</param>
        /// <param name="outZ">The Z position value.</param>
        void GetPosition(int inIndix, out TValue outX, out TValue outY, out TValue outZ);

        /// <summary>
        /// Gets the normal by index
        /// </summary>
        /// <param name="inIndix">The index of the normal.</param>
        /// <param name="outX">The X normal value.</param>
        /// <param name="outY">The Y normal value.</param>
        /// <param name="outZ">The Z normal value.</param>
        void GetNormal(int inIndix, out TValue outX, out TValue outY, out TValue outZ);

        /// <summary>
        /// Gets the triangle indice.
        /// </summary>
        /// <param name="inIndix">The index of the triangle indice to return (not the value of the indice).</param>
        /// <param name="outTriangleIndice">The triangle indice value.</param>
        void GetTriangleIndice(int inIndix, out int outTriangleIndice);

        /// <summary>
        /// Gets the texture coordinate.
        /// </summary>
        /// <param name="inIndix">The index of the texture coordinate to get.</param>
        /// <param name="outX">The X coordinate value.</param>
        /// <param name="outY">The Y coordinate value.</param>
        void GetTextureCoordinate(int inIndix, out TValue outX, out TValue outY);
    }

    /// <summary>
    /// Represents a readable mesh with double values.
    /// </summary>
    public interface IReadableMesh : IReadableMeshBase<double>
    {
    }

    /// <summary>
    /// Represents a readable mesh with float values.
    /// </summary>
    public interface IReadableMeshF : IReadableMeshBase<float>
    {
    }

    /// <summary>
    /// Represents an object providing readable meshes with float values.
    /// </summary>
    public interface IReadableMeshFProvider
    {
        /// <summary>
        /// Gets if the readable meshes are presents.
        /// </summary>
        bool HaveReadableMeshes { get; }

        /// <summary>
        /// Gets the readable meshes.
        /// </summary>
        IEnumerable<Tuple<IReadableMeshF, Frame>> ReadableMeshes { get; }
    }

    /// <summary>
    /// Represents an object providing readable meshes with double values.
    /// </summary>
    public interface IReadableMeshProvider
    {
        /// <summary>
        /// Gets if the readable meshes are presents.
        /// </summary>
        bool HaveReadableMeshes { get; }

        /// <summary>
        /// Gets the readable meshes.
        /// </summary>
        IEnumerable<Tuple<IReadableMesh, Frame>> ReadableMeshes { get; }
    }
}
