/*
 * Tests GalriVo.RW's readers for STL, OBJ, PLY, XYZ, LAS, E57 and 3DXML, reading files from
 * Data/Formats or byte arrays built in memory, through the reader that ReadFileSteps.ReaderFor
 * picks for an extension. Most tests put a recording mapper into the format's process-wide mapper
 * store, read, restore the store in a finally block, and then check what the reader handed to the
 * mapper. The same pattern with the program's RW.Geometry mappers checks the shapes and point
 * clouds the program gets and, for point clouds, the import into a scene. Builders at the end
 * write binary STL, PLY, LAS and paged E57 data with CRC-32C checksums; one test compares the
 * parallel and plain express tokenizers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GalriVo.Base.Context;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Units;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Core.Types;
using GalriVo.RW.Catia3dXml;
using GalriVo.RW.E57;
using GalriVo.RW.Express;
using GalriVo.RW.Las;
using GalriVo.RW.Ply;
using GalriVo.RW.Stl;
using GalriVo.RW.WavefrontObj;
using GalriVo.RW.Xyz;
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
            // Test files sit under Data/Formats in the test output folder.
            return Path.Combine(AppContext.BaseDirectory, "Data", "Formats", inName);
        }

        #region Reading through FileReaderFactory

        /// <summary>
        /// Reads bytes held in memory; the extension alone picks the reader, since there is no file
        /// name.
        /// </summary>
        private static IFile Read(byte[] inData, string inExtension)
        {
            using var stream = new MemoryStream(inData);
            // No first argument, no cancellation and no progress are passed; the memory stream is
            // disposed only after TryReadFile returns.
            return ReadFileSteps.ReaderFor(inExtension).TryReadFile(null, stream, CancellationToken.None, null);
        }

        private static IFile Read(string inDataFile)
        {
            using var stream = File.OpenRead(DataPath(inDataFile));
            // The reader is picked from the data file's own extension.
            return ReadFileSteps.ReaderFor(Path.GetExtension(inDataFile)).TryReadFile(null, stream, CancellationToken.None, null);
        }

        #endregion

        #region STL

        /// <summary>
        /// Shared by the text, binary and no-end-line STL tests, so every STL reader must give one
        /// solid with the four facets in the same order.
        /// </summary>
        private static void AssertTetrahedron(IFile inFile)
        {
            var stl = Assert.IsType<StlFile>(inFile);
            var solid = Assert.IsType<Solid>(Assert.Single(stl.Solids));
            Assert.Equal(4, solid.Facets.Count);
            Assert.All(solid.Facets, f => Assert.Equal(3, f.Vertices.Count));
            // Facet 0 is the base in the plane z = 0, with its normal pointing down Z.
            Assert.Equal(-1f, solid.Facets[0].Normal.Z);

            // The slanted facet joins the three unit points, scaled alike by the length unit.
            var slanted = solid.Facets[3].Vertices;
            // The unit is taken from the first vertex, so the check holds whatever length unit the
            // reader applies; it only has to be positive and equal on all three axes.
            float unit = slanted[0].X;
            Assert.True(unit > 0);
            Assert.Equal((unit, 0f, 0f), (slanted[0].X, slanted[0].Y, slanted[0].Z));
            Assert.Equal((0f, unit, 0f), (slanted[1].X, slanted[1].Y, slanted[1].Z));
            Assert.Equal((0f, 0f, unit), (slanted[2].X, slanted[2].Y, slanted[2].Z));
        }

        [Fact]
        public void TextStlTetrahedronHasFourTriangles()
        {
            AssertTetrahedron(Read("tetrahedron.stl"));
        }

        [Fact]
        public void BinaryStlTetrahedronHasFourTriangles()
        {
            // The binary builder writes the same four facets as tetrahedron.stl, so the same check
            // serves both.
            AssertTetrahedron(Read(BinaryTetrahedron(), ".stl"));
        }

        [Fact]
        public void TextStlWithoutItsEndLineHasFourTriangles()
        {
            // Every exact "endsolid\n" is removed from the text before it goes back in as ASCII
            // bytes.
            var text = File.ReadAllText(DataPath("tetrahedron.stl")).Replace("endsolid\n", "");
            AssertTetrahedron(Read(System.Text.Encoding.ASCII.GetBytes(text), ".stl"));
        }

        [Fact]
        public void TruncatedBinaryStlGivesTheReadersError()
        {
            // The cut keeps the 84 header bytes, two whole 50-byte facets and 20 bytes of the
            // third (its 12-byte normal and 8 bytes of its first vertex), while the header still
            // announces four facets.
            var data = BinaryTetrahedron();
            // Cut inside the third facet's vertices.
            Assert.Throws<FormatException>(() => Read(data.Take(84 + 2 * 50 + 20).ToArray(), ".stl"));
        }

        [Fact]
        public void EmptyStlGivesTheReadersError()
        {
            // ThrowsAny accepts ArgumentException or any type derived from it for the empty input.
            Assert.ThrowsAny<ArgumentException>(() => Read(Array.Empty<byte>(), ".stl"));
        }

        #endregion

        #region PLY

        /// <summary>Records what PlyReader gives its mesh or point cloud mapper.</summary>
        private sealed class PlyRecorder : IMeshPlyMapper, IPointsCloudPlyMapper
        {
            /// <summary>
            /// Both counts start at -1, so a count the reader never sets stays visibly unset; the
            /// point cloud test relies on Faces staying -1.
            /// </summary>
            public int Points = -1, Faces = -1;
            /// <summary>
            /// Vertices in the order of the SetPoint calls; points given without colour are
            /// recorded with all four channels at 0.
            /// </summary>
            public readonly List<RecordedPoint> Vertices = new List<RecordedPoint>();
            public readonly List<int[]> FaceIndices = new List<int[]>();
            /// <summary>
            /// The write-side members do nothing, return 0 or throw NotSupportedException; only the
            /// read callbacks record.
            /// </summary>
            public void SetWriteOptions(PlyFileWriterOptions inOptions) { }
            public int GetPointsNumber(PlyFile inPlyFile) => 0;
            public void GetPointCoordinates(PlyFile inPlyFile, int inPointIndex, out float outX, out float outY, out float outZ) => throw new NotSupportedException();
            public void GetPointCoordinates(PlyFile inPlyFile, int inPointIndex, out float outX, out float outY, out float outZ, out byte outR, out byte outG, out byte outB, out byte outA) => throw new NotSupportedException();
            public void SetReadOptions(PlyFileReaderOptions inOptions) { }
            public void SetLengthUnit(Length inUnit) { }
            /// <summary>
            /// SetSize is the point cloud call and SetSizes the mesh call: both set Points, and
            /// only SetSizes sets Faces.
            /// </summary>
            public void SetSize(PlyFile inPlyFile, int inPointsNumber) => Points = inPointsNumber;
            public void SetSizes(PlyFile inPlyFile, int inPointsNumber, int inFacesNumber, int inEdgesNumber) { Points = inPointsNumber; Faces = inFacesNumber; }
            public void SetPoint(PlyFile inPlyFile, int inPointIndex, float inX, float inY, float inZ) => Vertices.Add(new RecordedPoint(inX, inY, inZ, 0, 0, 0, 0));
            public void SetPoint(PlyFile inPlyFile, int inPointIndex, float inX, float inY, float inZ, byte inR, byte inG, byte inB, byte inA) => Vertices.Add(new RecordedPoint(inX, inY, inZ, inR, inG, inB, inA));
            /// <summary>
            /// Only the first inLength indices are copied, so each recorded face has exactly the
            /// number of corners the reader reported.
            /// </summary>
            public void SetFace(PlyFile inPlyFile, int inFaceIndex, int inLength, int[] inIndices) => FaceIndices.Add(inIndices.Take(inLength).ToArray());
            public void SetFace(PlyFile inPlyFile, int inFaceIndex, int inLength, int[] inIndices, byte inR, byte inG, byte inB, byte inA) => FaceIndices.Add(inIndices.Take(inLength).ToArray());
            /// <summary>
            /// Edges are ignored; the tests check only points and faces.
            /// </summary>
            public void SetEdge(PlyFile inPlyFile, int inEdgeIndex, int inStartIndex, int inEndIndex) { }
            public void SetEdge(PlyFile inPlyFile, int inEdgeIndex, int inStartIndex, int inEndIndex, byte inR, byte inG, byte inB, byte inA) { }
            public void EndRead(PlyFile inPlyFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress) { }
        }

        /// <summary>
        /// One recorder becomes both the mesh and the point cloud mapper, so whichever one the
        /// reader uses for the file gets recorded.
        /// </summary>
        private static PlyRecorder ReadPly(Func<IFile> inRead)
        {
            var recorder = new PlyRecorder();
            PlyMapperStore.Current.SetMeshMapper(recorder);
            PlyMapperStore.Current.SetPointsCloudMapper(recorder);
            try
            {
                // The read sits inside try, so the defaults come back even when the reader throws,
                // as it does in the magic-number test.
                Assert.IsType<PlyFile>(inRead());
            }
            finally
            {
                PlyMapperStore.Current.RestoreDefault();
            }
            return recorder;
        }

        [Fact]
        public void AsciiPlyMeshGivesItsVerticesAndFaces()
        {
            var recorder = ReadPly(() => Read("mesh.ply"));
            // mesh.ply announces 4 vertices and 2 faces.
            Assert.Equal((4, 2), (recorder.Points, recorder.Faces));
            Assert.Equal(4, recorder.Vertices.Count);
            Assert.Equal((1f, 1f, 0f), (recorder.Vertices[2].X, recorder.Vertices[2].Y, recorder.Vertices[2].Z));
            // The two faces 0 1 2 and 0 2 3 share the edge from vertex 0 to vertex 2.
            Assert.Equal(new[] { new[] { 0, 1, 2 }, new[] { 0, 2, 3 } }, recorder.FaceIndices);
        }

        [Fact]
        public void BinaryPlyPointCloudGivesItsPointsWithColours()
        {
            // Three points, each with X, Y, Z and one byte per colour channel, written as binary
            // little-endian PLY.
            var points = new[] { (1.5f, -2f, 3.25f, (byte)255, (byte)0, (byte)10), (0f, 0f, 0f, (byte)1, (byte)2, (byte)3), (-7f, 8f, 9f, (byte)0, (byte)255, (byte)0) };
            var recorder = ReadPly(() => Read(BinaryPlyPoints(points), ".ply"));
            Assert.Equal(3, recorder.Points);
            // Faces stays -1 because the point cloud is announced through SetSize, not SetSizes.
            Assert.Equal(-1, recorder.Faces);
            Assert.Equal(3, recorder.Vertices.Count);
            for (int i = 0; i < points.Length; i++)
            {
                Assert.Equal((points[i].Item1, points[i].Item2, points[i].Item3), (recorder.Vertices[i].X, recorder.Vertices[i].Y, recorder.Vertices[i].Z));
                Assert.Equal((points[i].Item4, points[i].Item5, points[i].Item6), (recorder.Vertices[i].R, recorder.Vertices[i].G, recorder.Vertices[i].B));
            }
        }

        [Fact]
        public void PlyWithoutItsMagicNumberOrEmptyGivesTheReadersError()
        {
            // The header starts with plx instead of ply; empty input must fail the same way, and
            // both give an ArgumentException whose message mentions the magic number.
            var e = Assert.Throws<ArgumentException>(() => ReadPly(() => Read(System.Text.Encoding.ASCII.GetBytes("plx\nformat ascii 1.0\nend_header\n"), ".ply")));
            Assert.Contains("Magic number", e.Message);
            e = Assert.Throws<ArgumentException>(() => ReadPly(() => Read(Array.Empty<byte>(), ".ply")));
            Assert.Contains("Magic number", e.Message);
        }

        #endregion

        #region 3DXML

        /// <summary>
        /// A product-structure node as the test mappers build it: a name and children, which are
        /// nodes or TestShape instances.
        /// </summary>
        private sealed class TestNode
        {
            public string Name;
            public readonly List<object> Children = new List<object>();
        }

        /// <summary>
        /// A tessellated shape as TestPolygonalRepMapper fills it: positions in call order, the
        /// last triangle index array given, and the last face colour given.
        /// </summary>
        private sealed class TestShape
        {
            public readonly List<double[]> Positions = new List<double[]>();
            public int[] Triangles;
            public double[] FaceColor;
        }

        /// <summary>
        /// The model takes the header's title as its name, and each root entity becomes a child.
        /// </summary>
        private sealed class TestModelMapper : GalriVo.RW.Catia3dXml.ItemMappers.Model_3dxmlBaseMapper<TestNode, TestNode>
        {
            protected override void SetTitle(TestNode inItem, string inTitle) => inItem.Name = inTitle;
            protected override void AddRoot(TestNode inItem, TestNode inEntity) => inItem.Children.Add(inEntity);
            protected override void SetGeneralAttributesTyped(TestNode inItem, ICatia3dXmlBinder inBinder, Catia3dXmlFile inFile, bool inVisible, bool inSelectable) { }
        }

        /// <summary>
        /// Each Reference3D becomes a node named after its name attribute.
        /// </summary>
        private sealed class TestReference3DMapper : GalriVo.RW.Catia3dXml.ItemMappers.Reference3DBaseMapper<TestNode>
        {
            protected override void SetName(TestNode inItem, string inName) => inItem.Name = inName;
            protected override void SetGeneralAttributesTyped(TestNode inItem, ICatia3dXmlBinder inBinder, Catia3dXmlFile inFile, bool inVisible, bool inSelectable) { }
        }

        /// <summary>
        /// A representation node keeps its shapes as children; the test finds it through the name
        /// PartRep.
        /// </summary>
        private sealed class TestReferenceRepMapper : GalriVo.RW.Catia3dXml.ItemMappers.ReferenceRepBaseMapper<TestNode, TestShape>
        {
            protected override void SetName(TestNode inItem, string inName) => inItem.Name = inName;
            protected override void AddShape(TestNode inItem, TestShape inShape) => inItem.Children.Add(inShape);
            protected override void SetGeneralAttributesTyped(TestNode inItem, ICatia3dXmlBinder inBinder, Catia3dXmlFile inFile, bool inVisible, bool inSelectable) { }
        }

        /// <summary>
        /// Records only positions, triangle indices and the face colour; every other callback is
        /// ignored.
        /// </summary>
        private sealed class TestPolygonalRepMapper : GalriVo.RW.Catia3dXml.ItemMappers.PolygonalRepBaseMapper<TestShape>
        {
            protected override void SetMasterLodAccuracy(TestShape inItem, double inMasterLodAccuracy) { }
            protected override void SetVertexBufferSize(TestShape inItem, int inSize, bool inHaveTexture) { }
            /// <summary>
            /// Positions are appended in call order, and inId is not used as an index.
            /// </summary>
            protected override void SetVertexBufferPosition(TestShape inItem, int inId, double inX, double inY, double inZ) => inItem.Positions.Add(new[] { inX, inY, inZ });
            protected override void SetVertexBufferNormal(TestShape inItem, int inId, double inX, double inY, double inZ) { }
            protected override void SetVertexBufferTextureCoordinate(TestShape inItem, int inId, double inX, double inY) { }
            protected override void EndVertexBuffer(TestShape inItem, bool inShapesAsSurfaces) { }
            protected override void SetTriangleIndices(TestShape inItem, int[] inIndices) => inItem.Triangles = inIndices;
            protected override void SetEdgeVertexesSize(TestShape inItem, int inSize) { }
            protected override void SetEdgeVertex(TestShape inItem, int inId, double inX, double inY, double inZ) { }
            protected override void SetEdgeIndices(TestShape inItem, int[] inIndices) { }
            protected override void SetFaceIndices(TestShape inItem, int inFaceId, int[] inIndices) { }
            protected override void SetFaceColor(TestShape inItem, int inFaceId, double inR, double inG, double inB, double inA) => inItem.FaceColor = new[] { inR, inG, inB, inA };
            protected override void SetGeneralAttributesTyped(TestShape inItem, ICatia3dXmlBinder inBinder, Catia3dXmlFile inFile, bool inVisible, bool inSelectable) { }
        }

        /// <summary>A 3DXML archive: Manifest.xml naming Product.3dxml, whose product holds one part with one tessellated representation (Part.3DRep).</summary>
        private static byte[] Catia3dXml(bool inWithManifest)
        {
            // Product.3dxml: reference 1 (Product) is the root and aggregates an instance of
            // reference 2 (Part), and reference 2 aggregates an instance of the tessellated
            // representation 4, whose data is in Part.3DRep.
            const string product = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<Model_3dxml xmlns=""http://www.3ds.com/xsd/3DXML"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
  <Header><SchemaVersion>4.2</SchemaVersion><Title>Square</Title></Header>
  <ProductStructure root=""1"">
    <Reference3D xsi:type=""Reference3DType"" id=""1"" name=""Product""/>
    <Reference3D xsi:type=""Reference3DType"" id=""2"" name=""Part""/>
    <Instance3D xsi:type=""Instance3DType"" id=""3"" name=""Part.1""><IsAggregatedBy>1</IsAggregatedBy><IsInstanceOf>2</IsInstanceOf><RelativeMatrix>1 0 0 0 1 0 0 0 1 0 0 0</RelativeMatrix></Instance3D>
    <ReferenceRep xsi:type=""ReferenceRepType"" id=""4"" name=""PartRep"" format=""TESSELLATED"" version=""1.2"" associatedFile=""urn:3DXML:Part.3DRep""/>
    <InstanceRep xsi:type=""InstanceRepType"" id=""5"" name=""PartRep.1""><IsAggregatedBy>2</IsAggregatedBy><IsInstanceOf>4</IsInstanceOf></InstanceRep>
  </ProductStructure>
</Model_3dxml>";
            // Part.3DRep: one polygonal rep with four positions, the triangles 0 1 2 and 0 2 3,
            // and one face coloured red 1, green 0.5, blue 0, alpha 1.
            const string rep = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<XMLRepresentation version=""1.2"" xmlns=""http://www.3ds.com/xsd/3DXML"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
  <Root xsi:type=""BagRepType"" id=""1"">
    <Rep xsi:type=""PolygonalRepType"" id=""2"" accuracy=""0.1"" solid=""1"">
      <Faces>
        <Face triangles=""0 1 2 0 2 3"">
          <SurfaceAttributes><Color xsi:type=""RGBAColorType"" red=""1"" green=""0.5"" blue=""0"" alpha=""1""/></SurfaceAttributes>
        </Face>
      </Faces>
      <VertexBuffer><Positions>0 0 0,1 0 0,1 1 0,0 1 0</Positions><Normals>0 0 1,0 0 1,0 0 1,0 0 1</Normals></VertexBuffer>
    </Rep>
  </Root>
</XMLRepresentation>";
            using var stream = new MemoryStream();
            // leaveOpen is true so the memory stream outlives the archive; the archive is disposed
            // before ToArray because a ZipArchive in Create mode writes its central directory when
            // it is disposed.
            using (var archive = new System.IO.Compression.ZipArchive(stream, System.IO.Compression.ZipArchiveMode.Create, true))
            {
                // Each entry's writer is disposed before the next entry is created, so only one
                // entry stream is open at a time.
                void Add(string inName, string inText)
                {
                    using var writer = new StreamWriter(archive.CreateEntry(inName).Open());
                    writer.Write(inText);
                }
                // Without the manifest, the archive holds only the product and the representation
                // files.
                if (inWithManifest)
                    Add("Manifest.xml", @"<?xml version=""1.0"" encoding=""UTF-8""?><Manifest><Root>Product.3dxml</Root></Manifest>");
                Add("Product.3dxml", product);
                Add("Part.3DRep", rep);
            }
            return stream.ToArray();
        }

        [Fact]
        public void Catia3dXmlProductIsReadIntoItsTessellatedShape()
        {
            // All four test mappers are registered under Catia3dXmlShemaVersion.V3, and the store
            // is cleared in finally whatever the read gives.
            var store = Catia3dXmlItemMapperStore.Current;
            store.AddMapper(Catia3dXmlShemaVersion.V3, new TestModelMapper());
            store.AddMapper(Catia3dXmlShemaVersion.V3, new TestReference3DMapper());
            store.AddMapper(Catia3dXmlShemaVersion.V3, new TestReferenceRepMapper());
            store.AddMapper(Catia3dXmlShemaVersion.V3, new TestPolygonalRepMapper());
            Catia3dXmlFile file;
            try
            {
                file = Assert.IsType<Catia3dXmlFile>(Read(Catia3dXml(true), ".3dxml"));
            }
            finally
            {
                store.Clear();
            }

            // The model (named by the header's title) is added after the entities it maps.
            var model = Assert.IsType<TestNode>(file.Solids[file.Solids.Count - 1]);
            Assert.Equal("Square", model.Name);
            // The model's only child is the root reference, named Product.
            Assert.Equal("Product", Assert.IsType<TestNode>(Assert.Single(model.Children)).Name);

            // PartRep is found by name, because Solids also holds the other nodes and the shape.
            var partRep = file.Solids.OfType<TestNode>().Single(n => n.Name == "PartRep");
            var shape = Assert.IsType<TestShape>(Assert.Single(partRep.Children));
            // The shape is both a child of PartRep and an entry of Solids.
            Assert.Contains(shape, file.Solids);
            Assert.Equal(4, shape.Positions.Count);
            // Positions[2] is the third position of the vertex buffer, 1 1 0.
            Assert.Equal(new[] { 1.0, 1.0, 0.0 }, shape.Positions[2]);
            Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, shape.Triangles);
            Assert.Equal(new[] { 1.0, 0.5, 0.0, 1.0 }, shape.FaceColor);
        }

        [Fact]
        public void Catia3dXmlWithoutManifestGivesNoFile()
        {
            // A missing Manifest.xml gives null, not an exception.
            Assert.Null(Read(Catia3dXml(false), ".3dxml"));
        }

        #endregion

        #region Through the program's mappers (RW.Geometry)

        /// <summary>
        /// Sets the mappers of these formats as Program.Main does, runs inRead, then puts the
        /// default mappers back.
        /// </summary>
        private static T WithProgramMappers<T>(Func<T> inRead)
        {
            // The 3DXML mappers are added to their store, while each other format gets one mapper
            // set, or two for PLY (mesh and point cloud).
            GalriVo.RW.Geometry.Catia3dXml.Extensions.ItemMapperStoreExtensions.AddMappers(Catia3dXmlItemMapperStore.Current);
            StlMapperStore.Current.SetMapper(new GalriVo.RW.Geometry.Stl.HybridShapeStlMapper());
            WavefrontObjMapperStore.Current.SetMapper(new GalriVo.RW.Geometry.WavefrontObj.HybridShapeWavefrontObjMapper());
            E57MapperStore.Current.SetMapper(new GalriVo.RW.Geometry.E57.PointsCloudE57Mapper());
            LasMapperStore.Current.SetMapper(new GalriVo.RW.Geometry.Las.PointsCloudLasMapper());
            PlyMapperStore.Current.SetPointsCloudMapper(new GalriVo.RW.Geometry.Ply.PointsCloudPlyMapper());
            PlyMapperStore.Current.SetMeshMapper(new GalriVo.RW.Geometry.Ply.MeshPlyMapper());
            XyzMapperStore.Current.SetMapper(new GalriVo.RW.Geometry.Xyz.PointsCloudXyzMapper());
            try
            {
                return inRead();
            }
            finally
            {
                // The 3DXML store is cleared because mappers were added to it, and the others go
                // back to their defaults; all of this runs even when inRead throws.
                Catia3dXmlItemMapperStore.Current.Clear();
                StlMapperStore.Current.RestoreDefault();
                WavefrontObjMapperStore.Current.RestoreDefault();
                E57MapperStore.Current.RestoreDefault();
                LasMapperStore.Current.RestoreDefault();
                PlyMapperStore.Current.RestoreDefault();
                XyzMapperStore.Current.RestoreDefault();
            }
        }

        /// <summary>
        /// Requires exactly one PointsCloud in the file and returns all of its vertices sorted by
        /// X, so the assertions do not depend on the order the mapper stored them in.
        /// </summary>
        private static List<GalriVo.Geometry.Meshes.RenderingColoredVertex16> CloudPoints(IFile inFile)
        {
            inFile.GetItems(out HashSet<GalriVo.Geometry.Clouds.PointsCloud> clouds);
            var cloud = Assert.Single(clouds);
            return Enumerable.Range(0, cloud.PointsNumber).Select(cloud.GetVertex).OrderBy(p => p.X).ToList();
        }

        [Fact]
        public void ProgramReadsStlAndObjIntoHybridShapes()
        {
            // All three files are read while the program's mappers are set; the checks below run
            // after the mappers are restored, on shapes that are already built.
            var (text, binary, obj) = WithProgramMappers(() => (Read("tetrahedron.stl"), Read(BinaryTetrahedron(), ".stl"), Read("cube.obj")));

            foreach (var stl in new[] { text, binary })
            {
                stl.GetItems(out HashSet<GalriVo.Geometry.Shapes.HybridShape> shapes);
                var mesh = Assert.Single(shapes).Mesh;
                // 12 indices are the four triangles of three corners each.
                Assert.Equal(12, mesh.TriangleIndices.Count);
                // STL is read in millimetres by default: the unit points lie 0.001 m away.
                Assert.Equal(0.001f, mesh.Positions.Max(p => p.X), 6);
            }

            obj.GetItems(out HashSet<GalriVo.Geometry.Shapes.HybridShape> cubes);
            var cube = Assert.Single(cubes);
            // The cube keeps its object name; 36 indices are 12 triangles, and its 24 positions
            // are 6 faces times 4 corners.
            Assert.Equal("Cube", cube.UserName);
            Assert.Equal(36, cube.Mesh.TriangleIndices.Count);
            Assert.Equal(24, cube.Mesh.Positions.Count);
        }

        [Fact]
        public void ProgramReadsPointCloudsWithTheirCoordinatesAndColours()
        {
            var (xyz, las, e57, ply) = WithProgramMappers(() => (
                Read("points.xyz"),
                Read(Las12Format2(new[] { (101.5, 202.25, 3.0, (ushort)65535, (ushort)0, (ushort)51200) }), ".las"),
                Read(E57Points(new[] { (1.5, -2.25, 3.0, (byte)255, (byte)0, (byte)0), (-4.0, 0.5, 1.0, (byte)0, (byte)0, (byte)255) }), ".e57"),
                Read(BinaryPlyPoints(new[] { (1.5f, -2f, 3.25f, (byte)255, (byte)0, (byte)10) }), ".ply")));

            var points = CloudPoints(xyz);
            // After sorting, the point at X = -1 comes first, and it is the green one.
            Assert.Equal(new[] { -1f, 1.5f, 4f }, points.Select(p => p.X));
            Assert.Equal((0, 255, 0), (points[0].R, points[0].G, points[0].B));

            var lasPoint = Assert.Single(CloudPoints(las));
            Assert.Equal((101.5f, 202.25f, 3f), (lasPoint.X, lasPoint.Y, lasPoint.Z));
            // As with the recording mapper, each 16-bit colour channel arrives as its high byte:
            // 65535, 0 and 51200 give 255, 0 and 200.
            Assert.Equal((255, 0, 200), (lasPoint.R, lasPoint.G, lasPoint.B));

            points = CloudPoints(e57);
            Assert.Equal(2, points.Count);
            // Sorted by X, the point at -4 comes first, with its blue colour.
            Assert.Equal((-4f, 0.5f, 1f), (points[0].X, points[0].Y, points[0].Z));
            Assert.Equal((0, 0, 255), (points[0].R, points[0].G, points[0].B));

            var plyPoint = Assert.Single(CloudPoints(ply));
            Assert.Equal((1.5f, -2f, 3.25f), (plyPoint.X, plyPoint.Y, plyPoint.Z));
            Assert.Equal((255, 0, 10), (plyPoint.R, plyPoint.G, plyPoint.B));
        }

        [Fact]
        public void ProgramReadsPlyMeshAnd3dxmlIntoShapes()
        {
            var (ply, catia) = WithProgramMappers(() => (Read("mesh.ply"), Read(Catia3dXml(true), ".3dxml")));

            ply.GetItems(out HashSet<GalriVo.Geometry.Shapes.RenderingHybridShape> plyShapes);
            Assert.Equal(4, Assert.Single(plyShapes).Renderings[0].Mesh.VertexesCount);

            catia.GetItems(out HashSet<GalriVo.Geometry.Shapes.RenderingHybridShape> shapes);
            var square = Assert.Single(shapes);
            Assert.Equal(4, square.Renderings[0].Mesh.VertexesCount);
        }

        [Fact]
        public async System.Threading.Tasks.Task ProgramImportsAPointCloudIntoASceneWithTheBoxOfItsPoints()
        {
            // As the ReadFile job: the cloud read with the program's mapper is imported into a scene document.
            var ply = WithProgramMappers(() => Read(BinaryPlyPoints(new[] { (1.5f, -2f, 3.25f, (byte)255, (byte)0, (byte)10), (0f, 1f, 0f, (byte)1, (byte)2, (byte)3) }), ".ply"));
            // The import runs after the mappers are restored, on the cloud already built; the
            // returned mesh parameters are used for the rendering below.
            var (document, meshParameters) = await ReadFileSteps.ImportAsync(ply, "points.ply", 0.001);

            // The split cloud lists the second point first; the box still reaches both points on each axis.
            var cloud = Assert.IsType<GalriVo.Geometry.Clouds.PointsCloud>(Assert.Single(document.Scene.ShapeList));
            var box = cloud.GetRelativeBox();
            // The box takes the per-axis minima and maxima of (1.5, -2, 3.25) and (0, 1, 0): the
            // minimum is (0, -2, 0) and the maximum (1.5, 1, 3.25).
            Assert.Equal((0.0, -2.0, 0.0, 1.5, 1.0, 3.25), (box.Min.X, box.Min.Y, box.Min.Z, box.Max.X, box.Max.Y, box.Max.Z));
            Assert.True(cloud.GetOrCreateRendering(new GalriVo.Geometry.Meshes.Writers.RenderingMeshFWriter(), meshParameters));
        }

        [Fact]
        public async System.Threading.Tasks.Task ProgramImportsAFlatPointCloudSplitIntoChunks()
        {
            // Four points in the plane z = 0, 2.5 apart on X and Y: the import splits the cloud into chunks
            // of at most 1, one for each corner, though the cloud has no thickness on Z.
            var ply = WithProgramMappers(() => Read(BinaryPlyPoints(new[] { (0f, 0f, 0f, (byte)1, (byte)2, (byte)3), (2.5f, 0f, 0f, (byte)1, (byte)2, (byte)3), (0f, 2.5f, 0f, (byte)1, (byte)2, (byte)3), (2.5f, 2.5f, 0f, (byte)1, (byte)2, (byte)3) }), ".ply"));
            var (document, _) = await ReadFileSteps.ImportAsync(ply, "flat.ply", 0.001);

            var cloud = Assert.IsType<GalriVo.Geometry.Clouds.PointsCloud>(Assert.Single(document.Scene.ShapeList));
            // Four renderings with one vertex each: one chunk for each point.
            Assert.Equal(4, cloud.Renderings.Length);
            Assert.All(cloud.Renderings, r => Assert.Equal(1, r.Mesh.VertexesCount));
        }

        #endregion

        #region OBJ

        /// <summary>Records what WavefrontObjReader gives its mapper.</summary>
        private sealed class RecordingObjMapper : IWavefrontObjMapper
        {
            /// <summary>
            /// Object names in call order, and positions and normals as the reader emits them; the
            /// indices the reader gives point into these two lists.
            /// </summary>
            public readonly List<string> Objects = new List<string>();
            public readonly List<float[]> Positions = new List<float[]>();
            public readonly List<float[]> Normals = new List<float[]>();
            public readonly List<int> Indices = new List<int>();

            public void AddObject(WavefrontObjFile inWavefrontObjFile, string inObjectName) => Objects.Add(inObjectName);
            /// <summary>
            /// The Grow calls only announce sizes and are ignored; the lists grow with each Set
            /// call.
            /// </summary>
            public void GrowPositions(WavefrontObjFile inWavefrontObjFile, int inSize) { }
            public void SetPosition(WavefrontObjFile inWavefrontObjFile, float inX, float inY, float inZ) => Positions.Add(new[] { inX, inY, inZ });
            public void GrowNormals(WavefrontObjFile inWavefrontObjFile, int inSize) { }
            public void SetNormal(WavefrontObjFile inWavefrontObjFile, float inX, float inY, float inZ) => Normals.Add(new[] { inX, inY, inZ });
            public void GrowTextureCoordinates(WavefrontObjFile inWavefrontObjFile, int inSize) { }
            public void SetTextureCoordinates(WavefrontObjFile inWavefrontObjFile, float inU, float inV) { }
            public void GrowTriangleIndices(WavefrontObjFile inWavefrontObjFile, int inSize) { }
            /// <summary>
            /// Each triangle appends its three indices, so Indices.Count is three times the number
            /// of triangles.
            /// </summary>
            public void SetTriangleIndices(WavefrontObjFile inWavefrontObjFile, int inId1, int inId2, int inId3)
            {
                Indices.Add(inId1);
                Indices.Add(inId2);
                Indices.Add(inId3);
            }
            public string GetObjectName() => null;
        }

        /// <summary>
        /// The reader is built inside inRead while the recorder is the store's mapper, because the
        /// WavefrontObjReader constructor does the reading; the default mapper is restored whatever
        /// happens.
        /// </summary>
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
                // The file stream is disposed when the lambda returns, after the constructor has
                // read it.
                using var stream = File.OpenRead(DataPath("cube.obj"));
                return new WavefrontObjReader(stream, CancellationToken.None, null);
            }, out var reader);

            Assert.Equal(new[] { "Cube" }, mapper.Objects);
            // 36 indices are 6 quads, each split into two triangles of three corners.
            Assert.Equal(36, mapper.Indices.Count);
            // One vertex per distinct position/normal corner: 6 faces x 4 corners.
            Assert.Equal(24, mapper.Positions.Count);
            Assert.Equal(24, mapper.Normals.Count);
            // Every index points into the 24 recorded vertices.
            Assert.All(mapper.Indices, i => Assert.InRange(i, 0, 23));

            // The first quad (1 4 3 2, normal -Z) is split into the fan (1 4 3) (1 3 2).
            Assert.Equal(new[] { 0f, 0f, 0f }, mapper.Positions[mapper.Indices[0]]);
            Assert.Equal(new[] { 0f, 1f, 0f }, mapper.Positions[mapper.Indices[1]]);
            Assert.Equal(new[] { 1f, 1f, 0f }, mapper.Positions[mapper.Indices[2]]);
            // The same first corner carries the -Z normal of its face.
            Assert.Equal(new[] { 0f, 0f, -1f }, mapper.Normals[mapper.Indices[0]]);

            // Materials are read from cube.obj's material library and kept on the reader, not
            // passed to the mapper.
            var red = Assert.Single(reader.Materials);
            Assert.Equal("Red", red.name);
            Assert.Equal(new[] { 0.8f, 0.1f, 0.2f }, red.diffuse);
            Assert.Equal(32f, red.shininess);
        }

        [Fact]
        public void ObjNegativeIndicesCountBackFromTheLastVertex()
        {
            // With four vertices read, f -4 -3 -2 names vertices 1, 2 and 3, because -1 stands for
            // the last vertex read so far.
            const string obj = "v 0 0 0\nv 1 0 0\nv 0 1 0\nv 0 0 1\nf -4 -3 -2\nf 1 2 4\n";
            var mapper = ReadObj(() =>
            {
                using var stream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(obj));
                return new WavefrontObjReader(stream, CancellationToken.None, null);
            }, out _);

            Assert.Equal(6, mapper.Indices.Count);
            // Indices[2] is the third corner of the first face (-2, which is vertex 3 at (0, 1,
            // 0)); Indices[5] is vertex 4 of f 1 2 4.
            Assert.Equal(new[] { 0f, 1f, 0f }, mapper.Positions[mapper.Indices[2]]);
            Assert.Equal(new[] { 0f, 0f, 1f }, mapper.Positions[mapper.Indices[5]]);
            // Shared corners are given once.
            Assert.Equal(4, mapper.Positions.Count);
            // There are no vn lines, so no normals are emitted.
            Assert.Empty(mapper.Normals);
        }

        [Fact]
        public void ObjFaceNamingAMissingVertexIsRefused()
        {
            // Only two vertices exist when f 1 2 3 names vertex 3.
            const string obj = "v 0 0 0\nv 1 0 0\nf 1 2 3\n";
            using var stream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(obj));
            var e = Assert.Throws<InvalidDataException>(() => new WavefrontObjReader(stream, CancellationToken.None, null));
            Assert.Contains("line 3", e.Message);
        }

        [Fact]
        public void ObjTruncatedStatementIsRefused()
        {
            // The last v has only two coordinates and no final newline.
            using var stream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes("v 0 0 0\nv 1 0"));
            Assert.Throws<InvalidDataException>(() => new WavefrontObjReader(stream, CancellationToken.None, null));
        }

        [Fact]
        public void EmptyObjGivesNoObject()
        {
            // An empty stream gives no object and a file without items.
            var mapper = ReadObj(() => new WavefrontObjReader(new MemoryStream(), CancellationToken.None, null), out var reader);
            Assert.Empty(mapper.Objects);
            Assert.Empty(reader.File.GetItems());
        }

        #endregion

        #region Point recorders

        /// <summary>A point as a mapper receives it.</summary>
        private readonly struct RecordedPoint
        {
            /// <summary>
            /// Colour channels stay 0 where the mapper call carries no colour.
            /// </summary>
            public readonly float X, Y, Z;
            public readonly byte R, G, B, A;

            public RecordedPoint(float inX, float inY, float inZ, byte inR, byte inG, byte inB, byte inA)
            {
                X = inX; Y = inY; Z = inZ; R = inR; G = inG; B = inB; A = inA;
            }
        }

        /// <summary>
        /// Count starts at -1 to show whether SetPointsNumber was called; points are recorded in
        /// call order.
        /// </summary>
        private sealed class XyzRecorder : IXyzMapper
        {
            public int Count = -1;
            public readonly List<RecordedPoint> Points = new List<RecordedPoint>();
            public void SetWriteOptions(XyzFileWriterOptions inOptions) { }
            public int GetPointsNumber(XyzFile inXyzFile) => 0;
            public void GetPointCoordinates(XyzFile inXyzFile, int inPointIndex, out float outX, out float outY, out float outZ, out byte outR, out byte outG, out byte outB, out byte outA) => throw new NotSupportedException();
            public void SetReadOptions(XyzFileReaderOptions inOptions) { }
            public void SetPointsNumber(XyzFile inXyzFile, int inPointsNumber) => Count = inPointsNumber;
            public void SetPoint(XyzFile inXyzFile, int inPointIndex, float inX, float inY, float inZ, byte inR, byte inG, byte inB, byte inA) => Points.Add(new RecordedPoint(inX, inY, inZ, inR, inG, inB, inA));
            public void EndRead(XyzFile inXyzFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress) { }
        }

        /// <summary>
        /// Same pattern as XyzRecorder, on the LAS mapper interface.
        /// </summary>
        private sealed class LasRecorder : ILasMapper
        {
            public int Count = -1;
            public readonly List<RecordedPoint> Points = new List<RecordedPoint>();
            public void SetWriteOptions(LasFileWriterOptions inOptions) { }
            public int GetPointsNumber(LasFile inLasFile) => 0;
            public void GetPointCoordinates(LasFile inLasFile, int inPointIndex, out float outX, out float outY, out float outZ, out byte outR, out byte outG, out byte outB, out byte outA) => throw new NotSupportedException();
            public void SetReadOptions(LasFileReaderOptions inOptions) { }
            public void SetPointsNumber(LasFile inLasFile, int inPointsNumber) => Count = inPointsNumber;
            public void SetPoint(LasFile inLasFile, int inPointIndex, float inX, float inY, float inZ, byte inR, byte inG, byte inB, byte inA) => Points.Add(new RecordedPoint(inX, inY, inZ, inR, inG, inB, inA));
            public void EndRead(LasFile inLasFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress) { }
        }

        /// <summary>
        /// Also records the frame given through SetTransform, which the E57 pose test checks.
        /// </summary>
        private sealed class E57Recorder : IE57Mapper
        {
            public int Count = -1;
            /// <summary>
            /// Holds the last frame given; it stays null if SetTransform is never called.
            /// </summary>
            public Frame Transform;
            public readonly List<RecordedPoint> Points = new List<RecordedPoint>();
            public void SetReadOptions(E57FileReaderOptions inOptions) { }
            public void SetTransform(E57File inE57File, Frame inTransform) => Transform = inTransform;
            public void SetPointsNumber(E57File inE57File, int inPointsNumber) => Count = inPointsNumber;
            public void SetPoint(E57File inE57File, int inPointIndex, float inX, float inY, float inZ, byte inR, byte inG, byte inB, byte inA) => Points.Add(new RecordedPoint(inX, inY, inZ, inR, inG, inB, inA));
            public void EndRead(E57File inE57File, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress) { }
        }

        #endregion

        #region XYZ

        [Fact]
        public void XyzPointsAreReadWithTheirColours()
        {
            var recorder = new XyzRecorder();
            XyzMapperStore.Current.SetMapper(recorder);
            try
            {
                Assert.IsType<XyzFile>(Read("points.xyz"));
            }
            finally
            {
                XyzMapperStore.Current.RestoreDefault();
            }

            // Count comes from SetPointsNumber and Points.Count from the SetPoint calls; both must
            // be 3.
            Assert.Equal(3, recorder.Count);
            Assert.Equal(3, recorder.Points.Count);
            Assert.Equal((1.5f, 2.5f, 3.5f), (recorder.Points[0].X, recorder.Points[0].Y, recorder.Points[0].Z));
            Assert.Equal((255, 0, 0), (recorder.Points[0].R, recorder.Points[0].G, recorder.Points[0].B));
            Assert.Equal((0, 0, 255), (recorder.Points[2].R, recorder.Points[2].G, recorder.Points[2].B));
        }

        [Fact]
        public void XyzCoordinateOfMoreThanNineteenCharactersIsReadWhole()
        {
            var recorder = new XyzRecorder();
            XyzMapperStore.Current.SetMapper(recorder);
            try
            {
                // The first line gives the point count 1; the Z token 3.12345678901234567890 is 22
                // characters long and must still parse to a value equal to 3.1234567f.
                Assert.IsType<XyzFile>(Read(System.Text.Encoding.ASCII.GetBytes("1\n1.5 2.5 3.12345678901234567890 255 0 0\n"), ".xyz"));
            }
            finally
            {
                XyzMapperStore.Current.RestoreDefault();
            }

            var point = Assert.Single(recorder.Points);
            Assert.Equal((1.5f, 2.5f, 3.1234567f), (point.X, point.Y, point.Z));
        }

        #endregion

        #region LAS

        /// <summary>
        /// The extension is a parameter so the LAZ test can go through the reader registered for
        /// .laz.
        /// </summary>
        private static LasRecorder ReadLas(byte[] inData, string inExtension = ".las")
        {
            var recorder = new LasRecorder();
            LasMapperStore.Current.SetMapper(recorder);
            try
            {
                Assert.IsType<LasFile>(Read(inData, inExtension));
            }
            finally
            {
                LasMapperStore.Current.RestoreDefault();
            }
            return recorder;
        }

        [Fact]
        public void Las12PointFormat2IsReadWithItsColours()
        {
            // The scale is 0.01 and the offset (100, 200, 0): 101.5 is stored as the integer 150
            // and read back as 100 + 150 * 0.01.
            var recorder = ReadLas(Las12Format2(new[] { (101.5, 202.25, 3.0, (ushort)65535, (ushort)0, (ushort)51200), (100.0, 200.0, -1.0, (ushort)256, (ushort)512, (ushort)768) }));

            Assert.Equal(2, recorder.Count);
            Assert.Equal(101.5f, recorder.Points[0].X, 3);
            Assert.Equal(202.25f, recorder.Points[0].Y, 3);
            Assert.Equal(3f, recorder.Points[0].Z, 3);
            // Alpha comes back as 255 although the record holds no alpha.
            Assert.Equal((255, 0, 200, 255), (recorder.Points[0].R, recorder.Points[0].G, recorder.Points[0].B, recorder.Points[0].A));
            // 256, 512 and 768 give 1, 2 and 3, the high byte of each channel.
            Assert.Equal((1, 2, 3), (recorder.Points[1].R, recorder.Points[1].G, recorder.Points[1].B));
            Assert.Equal(-1f, recorder.Points[1].Z, 3);
        }

        [Fact]
        public void LasWithoutRgbIsColouredFromTheClassification()
        {
            // Point format 0 has no colour: class 2 (ground) is brown.
            var data = Las12Format2(new[] { (100.0, 200.0, 0.0, (ushort)0, (ushort)0, (ushort)0) }, 0);
            // The header says format 0 while the record still carries the 26-byte layout with
            // class byte 2.
            var recorder = ReadLas(data);
            Assert.Equal((170, 85, 0), (recorder.Points[0].R, recorder.Points[0].G, recorder.Points[0].B));
        }

        [Fact]
        public void LazIsRefusedWithTheEnginesError()
        {
            // Byte 104 is the point data format field: 4 + 2 + 2 + 16 + 1 + 1 + 32 + 32 + 2 + 2 +
            // 2 + 4 + 4 = 104 bytes come before it.
            var data = Las12Format2(new[] { (100.0, 200.0, 0.0, (ushort)0, (ushort)0, (ushort)0) });
            data[104] |= 0x80; // LASzip marks compressed point data in the point data format
            // Read as .laz; the message must mention compressed data.
            var e = Assert.Throws<InvalidDataException>(() => ReadLas(data, ".laz"));
            Assert.Contains("compressed", e.Message);
        }

        [Fact]
        public void TruncatedLasIsRefused()
        {
            var data = Las12Format2(new[] { (100.0, 200.0, 0.0, (ushort)0, (ushort)0, (ushort)0), (101.0, 201.0, 1.0, (ushort)0, (ushort)0, (ushort)0) });
            // Dropping the last 10 bytes leaves the second 26-byte record incomplete; empty input
            // must be refused as well.
            Assert.Throws<InvalidDataException>(() => ReadLas(data.Take(data.Length - 10).ToArray()));
            Assert.Throws<InvalidDataException>(() => ReadLas(Array.Empty<byte>()));
        }

        #endregion

        #region E57

        /// <summary>
        /// The cast throws InvalidCastException if the reader returns another file type, and gives
        /// null if it returns null.
        /// </summary>
        private static E57Recorder ReadE57(byte[] inData, out E57File outFile)
        {
            var recorder = new E57Recorder();
            E57MapperStore.Current.SetMapper(recorder);
            try
            {
                outFile = (E57File)Read(inData, ".e57");
            }
            finally
            {
                E57MapperStore.Current.RestoreDefault();
            }
            return recorder;
        }

        [Fact]
        public void E57PointsAreReadWithTheirColoursAndPose()
        {
            var points = new[] { (1.5, -2.25, 3.0, (byte)255, (byte)0, (byte)0), (0.001, 0.0, -999.999, (byte)0, (byte)128, (byte)255), (10.0, 20.0, 30.0, (byte)1, (byte)2, (byte)3) };
            // The pose translation X is 5; -999.999 becomes the raw value -999999, stored as 1
            // above the minimum -1000000.
            var recorder = ReadE57(E57Points(points, 5), out var file);

            Assert.NotNull(file);
            Assert.Equal(3, recorder.Count);
            Assert.Equal(3, recorder.Points.Count);
            for (int i = 0; i < points.Length; i++)
            {
                // Compared to 3 decimal places, which matches the 0.001 step of the stored
                // integers.
                Assert.Equal((float)points[i].Item1, recorder.Points[i].X, 3);
                Assert.Equal((float)points[i].Item2, recorder.Points[i].Y, 3);
                Assert.Equal((float)points[i].Item3, recorder.Points[i].Z, 3);
                Assert.Equal((points[i].Item4, points[i].Item5, points[i].Item6), (recorder.Points[i].R, recorder.Points[i].G, recorder.Points[i].B));
            }
            // The pose's translation is the frame of the points.
            Assert.NotNull(recorder.Transform);
        }

        [Fact]
        public void E57WithABadChecksumOrTruncatedIsRefused()
        {
            var data = E57Points(new[] { (1.0, 2.0, 3.0, (byte)1, (byte)2, (byte)3) });
            // 1500 bytes cut the file inside its second 1024-byte page.
            var truncated = data.Take(1500).ToArray();
            Assert.Throws<InvalidDataException>(() => ReadE57(truncated, out _));

            // Byte 100 lies in the packet inside the first page's 1020 checked bytes, so that
            // page's stored CRC no longer matches.
            data[100] ^= 0xFF;
            var e = Assert.Throws<InvalidDataException>(() => ReadE57(data, out _));
            Assert.Contains("checksum", e.Message);

            // Ten zero bytes are shorter than the 48-byte file header.
            Assert.Throws<InvalidDataException>(() => ReadE57(new byte[10], out _));
        }

        #endregion

        #region Express chunks

        [Theory]
        [InlineData("/* a comment", "that ends here */")]
        [InlineData("#1000=A('first", "second');")]
        public void ParallelTokenizerReadsACommentOrStringAcrossItsChunksLastLine(string inLine1000, string inLine1001)
        {
            var text = string.Concat(Enumerable.Range(1, 999).Select(i => $"#{i}=A();\n")) + inLine1000 + "\n" + inLine1001 + "\n#1001=B();\n";
            var bytes = System.Text.Encoding.ASCII.GetBytes(text);
            using var tokenizer = new Tokenizer(new MemoryStream(bytes));
            using var parallelTokenizer = new ParallelTokenizer(new MemoryStream(bytes));

            // Read in chunks of 1000 lines, the text gives the tokens that one reading gives.
            var tokens = tokenizer.GetTokens(CancellationToken.None, null, false, out _).Enumerate();
            // Both token sequences are compared as the concatenation of their ToString text.
            Assert.Equal(string.Concat(tokens), string.Concat(parallelTokenizer.GetTokens(CancellationToken.None, null, false, out _).Enumerate()));
        }

        #endregion

        #region Binary test files

        /// <summary>Binary STL of the tetrahedron of tetrahedron.stl.</summary>
        internal static byte[] BinaryTetrahedron(int inFacets = 4)
        {
            // Each facet is its normal followed by three vertices, twelve floats in all; 0.57735
            // is about 1 / sqrt(3), the unit normal of the slanted face.
            float[][] facets =
            {
                new float[] { 0, 0, -1, 0, 0, 0, 0, 1, 0, 1, 0, 0 },
                new float[] { 0, -1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 },
                new float[] { -1, 0, 0, 0, 0, 0, 0, 0, 1, 0, 1, 0 },
                new float[] { 0.57735f, 0.57735f, 0.57735f, 1, 0, 0, 0, 1, 0, 0, 0, 1 },
            };
            using var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
            {
                // An 80-byte header of zeros, then the facet count as a 32-bit int; each facet
                // then takes 12 floats and a 2-byte attribute, 50 bytes, so four facets make 84 +
                // 200 = 284 bytes.
                writer.Write(new byte[80]);
                writer.Write(inFacets);
                // inFacets sets both the count announced and the number of facets written, up to
                // the four defined.
                foreach (var facet in facets.Take(inFacets))
                {
                    foreach (var value in facet)
                        writer.Write(value);
                    writer.Write((ushort)0);
                }
            }
            return stream.ToArray();
        }

        /// <summary>Binary little-endian PLY of points with colours.</summary>
        private static byte[] BinaryPlyPoints((float X, float Y, float Z, byte R, byte G, byte B)[] inPoints)
        {
            using var stream = new MemoryStream();
            // The vertex count in the header is the number of points given; each point then takes
            // 3 floats and 3 bytes, 15 bytes.
            var header = "ply\nformat binary_little_endian 1.0\nelement vertex " + inPoints.Length
                + "\nproperty float x\nproperty float y\nproperty float z\nproperty uchar red\nproperty uchar green\nproperty uchar blue\nend_header\n";
            var bytes = System.Text.Encoding.ASCII.GetBytes(header);
            stream.Write(bytes, 0, bytes.Length);
            // leaveOpen keeps the stream usable for ToArray after the writer is disposed;
            // BinaryWriter writes floats little-endian, which matches the header.
            using (var writer = new BinaryWriter(stream, System.Text.Encoding.ASCII, true))
            {
                foreach (var p in inPoints)
                {
                    writer.Write(p.X);
                    writer.Write(p.Y);
                    writer.Write(p.Z);
                    writer.Write(p.R);
                    writer.Write(p.G);
                    writer.Write(p.B);
                }
            }
            return stream.ToArray();
        }

        /// <summary>
        /// LAS 1.2, point data format 2 (26 bytes: X Y Z intensity flags class angle user source
        /// R G B), scale 0.01, offset (100, 200, 0).
        /// </summary>
        private static byte[] Las12Format2((double X, double Y, double Z, ushort R, ushort G, ushort B)[] inPoints, byte inFormat = 2)
        {
            using var stream = new MemoryStream();
            using (var w = new BinaryWriter(stream, System.Text.Encoding.ASCII, true))
            {
                w.Write(System.Text.Encoding.ASCII.GetBytes("LASF"));
                w.Write((ushort)0); // file source id
                w.Write((ushort)0); // global encoding
                w.Write(new byte[16]); // GUID
                // Version 1.2: major byte, then minor byte.
                w.Write((byte)1);
                w.Write((byte)2);
                w.Write(new byte[32]); // system identifier
                w.Write(new byte[32]); // generating software
                w.Write((ushort)1);
                w.Write((ushort)2026);
                w.Write((ushort)227); // header size
                // Point data starts right after the 227-byte header, as there are no variable
                // length records.
                w.Write(227u); // offset to point data
                w.Write(0u); // variable length records
                // Point data format byte, at offset 104; the record length 26 below is written
                // whatever inFormat is.
                w.Write(inFormat);
                w.Write((ushort)26);
                w.Write((uint)inPoints.Length);
                w.Write(new byte[20]); // points by return
                // Scale 0.01 on X, Y and Z, then the offsets 100, 200 and 0.
                w.Write(0.01); w.Write(0.01); w.Write(0.01);
                w.Write(100.0); w.Write(200.0); w.Write(0.0);
                w.Write(0.0); w.Write(0.0); w.Write(0.0); w.Write(0.0); w.Write(0.0); w.Write(0.0); // max/min
                foreach (var p in inPoints)
                {
                    // Stored in steps of the scale: X 101.5 gives (101.5 - 100) / 0.01 = 150.
                    w.Write((int)Math.Round((p.X - 100) / 0.01));
                    w.Write((int)Math.Round((p.Y - 200) / 0.01));
                    w.Write((int)Math.Round(p.Z / 0.01));
                    w.Write((ushort)0); // intensity
                    w.Write((byte)0x09); // return 1 of 1
                    w.Write((byte)2); // ground
                    w.Write((sbyte)0);
                    w.Write((byte)0);
                    w.Write((ushort)0);
                    // The 16-bit R, G and B values close the 26-byte record.
                    w.Write(p.R); w.Write(p.G); w.Write(p.B);
                }
            }
            return stream.ToArray();
        }

        /// <summary>
        /// A one-scan E57 file (ASTM E2807): 1024-byte pages ending with their CRC-32C (most
        /// significant byte first), a compressed vector section holding one data packet whose byte
        /// streams are cartesianX/Y/Z (ScaledInteger, scale 0.001, 21 bits each) and colorRed/
        /// Green/Blue (Integer 0..255, 8 bits each), then the XML section.
        /// </summary>
        private static byte[] E57Points((double X, double Y, double Z, byte R, byte G, byte B)[] inPoints, double inTranslationX = 0)
        {
            // Each 1024-byte physical page holds 1020 logical bytes followed by a 4-byte checksum.
            const int pageSize = 1024, logicalPageSize = 1020;
            // Byte streams, least significant bit first.
            var streams = new List<byte[]>();
            for (int axis = 0; axis < 3; axis++)
            {
                var bits = new List<bool>();
                foreach (var p in inPoints)
                {
                    double v = axis == 0 ? p.X : axis == 1 ? p.Y : p.Z;
                    // Raw values are counted from the minimum -1000000, so 1.5 gives 1500 +
                    // 1000000 = 1001500; the range -1000000..1000000 has 2000001 values, which fit
                    // in 21 bits (2^21 = 2097152).
                    long raw = (long)Math.Round(v / 0.001) - (-1000000);
                    for (int b = 0; b < 21; b++)
                        bits.Add(((raw >> b) & 1) != 0);
                }
                // Bits are packed into bytes, rounding up: three points make 63 bits and 8 bytes
                // per axis.
                var bytes = new byte[(bits.Count + 7) / 8];
                for (int i = 0; i < bits.Count; i++)
                    if (bits[i]) bytes[i / 8] |= (byte)(1 << (i % 8));
                streams.Add(bytes);
            }
            // The colour streams take one byte per point.
            streams.Add(inPoints.Select(p => p.R).ToArray());
            streams.Add(inPoints.Select(p => p.G).ToArray());
            streams.Add(inPoints.Select(p => p.B).ToArray());

            // Data packet: type 1, flags, length - 1, stream count, stream lengths, streams.
            var packet = new List<byte> { 1, 0, 0, 0 };
            // The stream count and each stream's byte length go in as 16-bit values in
            // BitConverter's byte order, before the streams themselves.
            packet.AddRange(BitConverter.GetBytes((ushort)streams.Count));
            foreach (var s in streams)
                packet.AddRange(BitConverter.GetBytes((ushort)s.Length));
            foreach (var s in streams)
                packet.AddRange(s);
            // With three points the packet is 4 + 2 + 12 + 24 + 9 = 51 bytes, padded to 52, so 51
            // is patched into bytes 2 and 3 as length - 1.
            while (packet.Count % 4 != 0)
                packet.Add(0);
            var lengthMinus1 = BitConverter.GetBytes((ushort)(packet.Count - 1));
            packet[2] = lengthMinus1[0];
            packet[3] = lengthMinus1[1];

            // The section starts after the 48-byte file header (an 8-byte signature, two 4-byte
            // version numbers and four 8-byte fields), and its data after the section's own
            // 32-byte header.
            const long sectionOffset = 48;
            long dataOffset = sectionOffset + 32;
            long sectionLength = 32 + packet.Count;
            // The XML follows the section directly in logical bytes.
            long xmlLogicalOffset = sectionOffset + sectionLength;

            // The translation X is written with the invariant culture, so a decimal comma never
            // reaches the XML; fileOffset 48 is physical and logical at once, since it lies in the
            // first page.
            string xml =
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" +
                "<e57Root type=\"Structure\" xmlns=\"http://www.astm.org/COMMIT/E57/2010-e57-v1.0\">\n" +
                " <formatName type=\"String\"><![CDATA[ASTM E57 3D Imaging Data File]]></formatName>\n" +
                " <data3D type=\"Vector\" allowHeterogeneousChildren=\"1\">\n" +
                "  <vectorChild type=\"Structure\">\n" +
                "   <pose type=\"Structure\">\n" +
                "    <rotation type=\"Structure\"><w type=\"Float\">1</w><x type=\"Float\">0</x><y type=\"Float\">0</y><z type=\"Float\">0</z></rotation>\n" +
                "    <translation type=\"Structure\"><x type=\"Float\">" + inTranslationX.ToString(System.Globalization.CultureInfo.InvariantCulture) + "</x><y type=\"Float\">0</y><z type=\"Float\">0</z></translation>\n" +
                "   </pose>\n" +
                "   <points type=\"CompressedVector\" fileOffset=\"" + sectionOffset + "\" recordCount=\"" + inPoints.Length + "\">\n" +
                "    <prototype type=\"Structure\">\n" +
                "     <cartesianX type=\"ScaledInteger\" minimum=\"-1000000\" maximum=\"1000000\" scale=\"0.001\"/>\n" +
                "     <cartesianY type=\"ScaledInteger\" minimum=\"-1000000\" maximum=\"1000000\" scale=\"0.001\"/>\n" +
                "     <cartesianZ type=\"ScaledInteger\" minimum=\"-1000000\" maximum=\"1000000\" scale=\"0.001\"/>\n" +
                "     <colorRed type=\"Integer\" minimum=\"0\" maximum=\"255\"/>\n" +
                "     <colorGreen type=\"Integer\" minimum=\"0\" maximum=\"255\"/>\n" +
                "     <colorBlue type=\"Integer\" minimum=\"0\" maximum=\"255\"/>\n" +
                "    </prototype>\n" +
                "    <codecs type=\"Vector\" allowHeterogeneousChildren=\"1\"/>\n" +
                "   </points>\n" +
                "  </vectorChild>\n" +
                " </data3D>\n" +
                "</e57Root>\n";
            var xmlBytes = System.Text.Encoding.UTF8.GetBytes(xml);

            long logicalLength = xmlLogicalOffset + xmlBytes.Length;
            // Rounded up to whole pages: a logical length of 1021 needs 2 pages.
            long pages = (logicalLength + logicalPageSize - 1) / logicalPageSize;
            // Skips each full page's checksum: logical 1020 maps to 1024, and logical 1030 to
            // 1034.
            long ToPhysical(long inLogical) => inLogical / logicalPageSize * pageSize + inLogical % logicalPageSize;

            var logical = new List<byte>();
            logical.AddRange(System.Text.Encoding.ASCII.GetBytes("ASTM-E57"));
            logical.AddRange(BitConverter.GetBytes(1u));
            logical.AddRange(BitConverter.GetBytes(0u));
            // The physical file length, then the XML's physical offset and its length, then the
            // page size.
            logical.AddRange(BitConverter.GetBytes((ulong)(pages * pageSize)));
            logical.AddRange(BitConverter.GetBytes((ulong)ToPhysical(xmlLogicalOffset)));
            logical.AddRange(BitConverter.GetBytes((ulong)xmlBytes.Length));
            logical.AddRange(BitConverter.GetBytes((ulong)pageSize));
            // Compressed vector section header.
            logical.Add(1);
            // After the section id 1 come 7 reserved bytes, the section length, the data's
            // physical offset and a zero index offset.
            logical.AddRange(new byte[7]);
            logical.AddRange(BitConverter.GetBytes((ulong)sectionLength));
            logical.AddRange(BitConverter.GetBytes((ulong)ToPhysical(dataOffset)));
            logical.AddRange(BitConverter.GetBytes(0UL));
            logical.AddRange(packet);
            logical.AddRange(xmlBytes);
            // Zero padding to whole logical pages, so each copy below takes a full 1020 bytes.
            while (logical.Count % logicalPageSize != 0)
                logical.Add(0);

            var file = new byte[pages * pageSize];
            for (int page = 0; page < pages; page++)
            {
                logical.CopyTo(page * logicalPageSize, file, page * pageSize, logicalPageSize);
                // The checksum covers the page's 1020 logical bytes and is stored in its last 4
                // bytes.
                uint crc = Crc32C(file, page * pageSize, logicalPageSize);
                file[page * pageSize + logicalPageSize] = (byte)(crc >> 24);
                file[page * pageSize + logicalPageSize + 1] = (byte)(crc >> 16);
                file[page * pageSize + logicalPageSize + 2] = (byte)(crc >> 8);
                file[page * pageSize + logicalPageSize + 3] = (byte)crc;
            }
            return file;
        }

        /// <summary>
        /// Bitwise CRC-32C: it starts from all ones, shifts right for each bit, XORs in the
        /// reflected polynomial 0x82F63B78 whenever the bit shifted out is 1, and returns the
        /// complement.
        /// </summary>
        private static uint Crc32C(byte[] inData, int inOffset, int inCount)
        {
            uint crc = 0xFFFFFFFFu;
            for (int i = 0; i < inCount; i++)
            {
                crc ^= inData[inOffset + i];
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0x82F63B78u ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }

        #endregion
    }
}
