using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GalriVo.RW.WavefrontObj;
using Xunit;

namespace GalriVo.Tests
{
    /// <summary>
    /// Reading of the mesh and point cloud formats of GalriVo.RW (STL, OBJ, PLY, XYZ, LAS, E57,
    /// 3DXML). Mapper stores are process-wide, so each test that sets a mapper restores the
    /// default one.
    /// </summary>
    public class FormatsTests
    {
        private static string DataPath(string inName)
        {
            return Path.Combine(AppContext.BaseDirectory, "Data", "Formats", inName);
        }

        #region OBJ

        /// <summary>Records what WavefrontObjReader gives its mapper.</summary>
        private sealed class RecordingObjMapper : IWavefrontObjMapper
        {
            public readonly List<string> Objects = new List<string>();
            public readonly List<float[]> Positions = new List<float[]>();
            public readonly List<float[]> Normals = new List<float[]>();
            public readonly List<int> Indices = new List<int>();

            public void AddObject(WavefrontObjFile inWavefrontObjFile, string inObjectName) => Objects.Add(inObjectName);
            public void GrowPositions(WavefrontObjFile inWavefrontObjFile, int inSize) { }
            public void SetPosition(WavefrontObjFile inWavefrontObjFile, float inX, float inY, float inZ) => Positions.Add(new[] { inX, inY, inZ });
            public void GrowNormals(WavefrontObjFile inWavefrontObjFile, int inSize) { }
            public void SetNormal(WavefrontObjFile inWavefrontObjFile, float inX, float inY, float inZ) => Normals.Add(new[] { inX, inY, inZ });
            public void GrowTextureCoordinates(WavefrontObjFile inWavefrontObjFile, int inSize) { }
            public void SetTextureCoordinates(WavefrontObjFile inWavefrontObjFile, float inU, float inV) { }
            public void GrowTriangleIndices(WavefrontObjFile inWavefrontObjFile, int inSize) { }
            public void SetTriangleIndices(WavefrontObjFile inWavefrontObjFile, int inId1, int inId2, int inId3)
            {
                Indices.Add(inId1);
                Indices.Add(inId2);
                Indices.Add(inId3);
            }
            public string GetObjectName() => null;
        }

        private static RecordingObjMapper ReadObj(Func<WavefrontObjReader> inRead, out WavefrontObjReader outReader)
        {
            var mapper = new RecordingObjMapper();
            WavefrontObjMapperStore.Current.SetMapper(mapper);
            try
            {
                outReader = inRead();
            }
            finally
            {
                WavefrontObjMapperStore.Current.RestoreDefault();
            }
            return mapper;
        }

        [Fact]
        public void ObjCubeGivesTwelveTrianglesAndItsMtlColour()
        {
            var mapper = ReadObj(() =>
            {
                using var stream = File.OpenRead(DataPath("cube.obj"));
                return new WavefrontObjReader(stream, CancellationToken.None, null);
            }, out var reader);

            Assert.Equal(new[] { "Cube" }, mapper.Objects);
            Assert.Equal(36, mapper.Indices.Count);
            // One vertex per distinct position/normal corner: 6 faces x 4 corners.
            Assert.Equal(24, mapper.Positions.Count);
            Assert.Equal(24, mapper.Normals.Count);
            Assert.All(mapper.Indices, i => Assert.InRange(i, 0, 23));

            // The first quad (1 4 3 2, normal -Z) is split into the fan (1 4 3) (1 3 2).
            Assert.Equal(new[] { 0f, 0f, 0f }, mapper.Positions[mapper.Indices[0]]);
            Assert.Equal(new[] { 0f, 1f, 0f }, mapper.Positions[mapper.Indices[1]]);
            Assert.Equal(new[] { 1f, 1f, 0f }, mapper.Positions[mapper.Indices[2]]);
            Assert.Equal(new[] { 0f, 0f, -1f }, mapper.Normals[mapper.Indices[0]]);

            var red = Assert.Single(reader.Materials);
            Assert.Equal("Red", red.name);
            Assert.Equal(new[] { 0.8f, 0.1f, 0.2f }, red.diffuse);
            Assert.Equal(32f, red.shininess);
        }

        [Fact]
        public void ObjNegativeIndicesCountBackFromTheLastVertex()
        {
            const string obj = "v 0 0 0\nv 1 0 0\nv 0 1 0\nv 0 0 1\nf -4 -3 -2\nf 1 2 4\n";
            var mapper = ReadObj(() =>
            {
                using var stream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(obj));
                return new WavefrontObjReader(stream, CancellationToken.None, null);
            }, out _);

            Assert.Equal(6, mapper.Indices.Count);
            Assert.Equal(new[] { 0f, 1f, 0f }, mapper.Positions[mapper.Indices[2]]);
            Assert.Equal(new[] { 0f, 0f, 1f }, mapper.Positions[mapper.Indices[5]]);
            // Shared corners are given once.
            Assert.Equal(4, mapper.Positions.Count);
            Assert.Empty(mapper.Normals);
        }

        [Fact]
        public void ObjFaceNamingAMissingVertexIsRefused()
        {
            const string obj = "v 0 0 0\nv 1 0 0\nf 1 2 3\n";
            using var stream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(obj));
            var e = Assert.Throws<InvalidDataException>(() => new WavefrontObjReader(stream, CancellationToken.None, null));
            Assert.Contains("line 3", e.Message);
        }

        [Fact]
        public void ObjTruncatedStatementIsRefused()
        {
            using var stream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes("v 0 0 0\nv 1 0"));
            Assert.Throws<InvalidDataException>(() => new WavefrontObjReader(stream, CancellationToken.None, null));
        }

        [Fact]
        public void EmptyObjGivesNoObject()
        {
            var mapper = ReadObj(() => new WavefrontObjReader(new MemoryStream(), CancellationToken.None, null), out var reader);
            Assert.Empty(mapper.Objects);
            Assert.Empty(reader.File.GetItems());
        }

        #endregion
    }
}
