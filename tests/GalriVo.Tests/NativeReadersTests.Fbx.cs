/*
 * Tests build FBX content in memory from trees of Record values. FbxCube and FbxNodeMesh describe
 * small scenes, and FbxBinary and FbxAscii write the same tree in the binary and the ASCII
 * encoding. Read turns the bytes into an FbxFile, and ReadFileSteps.ImportAsync makes a document
 * whose shapes and assemblies the tests check. The cube theory runs on ASCII and on binary
 * versions 7400 and 7500, which use the two binary record layouts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using GalriVo.Base.Geometry;
using GalriVo.Core.Geometry;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Shapes;
using GalriVo.RW.Fbx;
using Xunit;

namespace GalriVo.Tests
{
    /// <summary>
    /// FBX files read by the FBX reader on the stand-in's own FBX parser (stubs/fbx), binary and ASCII.
    /// </summary>
    public partial class NativeReadersTests
    {
        /// <summary>
        /// Name, property values and child records. R builds a record with no children, and the
        /// with expressions below add them. The binary writer handles string, int, long, double,
        /// double[] and int[] values.
        /// </summary>
        private sealed record Record(string Name, object[] Values, params Record[] Children);

        private static Record R(string inName, params object[] inValues) => new Record(inName, inValues);

        /// <summary>
        /// A Properties70 entry: the name, three strings, then the numbers as doubles. For example
        /// P("UpAxis", 2) writes "UpAxis", "", "", "A", 2.0.
        /// </summary>
        private static Record P(string inName, params double[] inValues) => R("P", new object[] { inName, "", "", "A" }.Concat(inValues.Cast<object>()).ToArray());

        /// <summary>
        /// A unit cube (8 control points, 6 quads, one normal per quad) on a node "Cube" translated by (100, 200,
        /// 300) centimetres, with one Lambert material of diffuse colour (0.8, 0.2, 0.1), in a Z-up file.
        /// </summary>
        private static Record[] FbxCube(bool inAscii)
        {
            // ASCII names read "Class::Name", while binary names put the name first, then the
            // \0\x01 pair, then the class.
            string Name(string inName, string inClass) => inAscii ? inClass + "::" + inName : inName + "\0\x01" + inClass;
            // PolygonVertexIndex stores the last index of each polygon as its bitwise complement,
            // so 0, 3, 2, -2 is the quad 0, 3, 2, 1. The six normals are one per quad, and the
            // connections hang the model under the root (0), then the geometry and the material
            // under the model.
            return new[]
            {
                R("FBXHeaderExtension") with { Children = new[] { R("FBXVersion", 7400) } },
                R("GlobalSettings") with { Children = new[] { R("Properties70") with { Children = new[]
                {
                    P("UpAxis", 2), P("UpAxisSign", 1), P("FrontAxis", 1), P("FrontAxisSign", -1), P("CoordAxis", 0), P("CoordAxisSign", 1), P("UnitScaleFactor", 1.0)
                } } } },
                R("Objects") with { Children = new[]
                {
                    R("Geometry", 100L, Name("Cube", "Geometry"), "Mesh") with { Children = new[]
                    {
                        R("Vertices", new double[] { 0, 0, 0, 1, 0, 0, 1, 1, 0, 0, 1, 0, 0, 0, 1, 1, 0, 1, 1, 1, 1, 0, 1, 1 }),
                        R("PolygonVertexIndex", new[] { 0, 3, 2, -2, 4, 5, 6, -8, 0, 1, 5, -5, 1, 2, 6, -6, 2, 3, 7, -7, 3, 0, 4, -8 }),
                        R("LayerElementNormal", 0) with { Children = new[]
                        {
                            R("MappingInformationType", "ByPolygon"), R("ReferenceInformationType", "Direct"),
                            R("Normals", new double[] { 0, 0, -1, 0, 0, 1, 0, -1, 0, 1, 0, 0, 0, 1, 0, -1, 0, 0 })
                        } },
                        R("LayerElementMaterial", 0) with { Children = new[]
                        {
                            R("MappingInformationType", "AllSame"), R("ReferenceInformationType", "IndexToDirect"), R("Materials", new[] { 0 })
                        } }
                    } },
                    R("Model", 200L, Name("Cube", "Model"), "Mesh") with { Children = new[] { R("Properties70") with { Children = new[] { P("Lcl Translation", 100, 200, 300) } } } },
                    R("Material", 300L, Name("Red", "Material"), "") with { Children = new[] { R("Properties70") with { Children = new[] { P("DiffuseColor", 0.8, 0.2, 0.1) } } } }
                } },
                R("Connections") with { Children = new[] { R("C", "OO", 200L, 0L), R("C", "OO", 100L, 200L), R("C", "OO", 300L, 200L) } }
            };
        }

        /// <summary>
        /// The records as an FBX binary file of inVersion: 64-bit record offsets and zlib-compressed arrays from
        /// 7500, 32-bit offsets and raw arrays before.
        /// </summary>
        private static byte[] FbxBinary(int inVersion, Record[] inRecords)
        {
            // From 7500 the three record header fields are 8 bytes each (24 in all) and the
            // closing null record is 25 bytes; before that they are 4 bytes each (12) and 13
            // bytes.
            bool wide = inVersion >= 7500;
            using var stream = new MemoryStream();
            using var writer = new BinaryWriter(stream);
            writer.Write(Encoding.ASCII.GetBytes("Kaydara FBX Binary  \0\x1a\0"));
            // BinaryWriter writes the version as a little-endian int right after the header bytes.
            writer.Write(inVersion);
            // An array property is its type letter, the element count, an encoding flag (1 for
            // zlib from 7500, 0 before), the stored byte length, then the bytes.
            void WriteArray(char inType, int inCount, byte[] inBytes)
            {
                byte[] stored = inBytes;
                if (wide)
                {
                    using var compressed = new MemoryStream();
                    // The ZLibStream is disposed before ToArray, so the compressed data is
                    // complete.
                    using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal))
                        zlib.Write(inBytes);
                    stored = compressed.ToArray();
                }
                writer.Write((byte)inType);
                writer.Write(inCount);
                writer.Write(wide ? 1 : 0);
                writer.Write(stored.Length);
                writer.Write(stored);
            }
            void WriteList(Record[] inList)
            {
                foreach (Record record in inList)
                {
                    // Space for the header is skipped at first, because the end offset and the
                    // property length are known only after the properties and the children are
                    // written.
                    long start = stream.Position;
                    stream.Position += wide ? 24 : 12;
                    writer.Write((byte)record.Name.Length);
                    writer.Write(Encoding.ASCII.GetBytes(record.Name));
                    long properties = stream.Position;
                    foreach (object value in record.Values)
                    {
                        switch (value)
                        {
                            case string text: writer.Write((byte)'S'); writer.Write(text.Length); writer.Write(Encoding.ASCII.GetBytes(text)); break;
                            case int number: writer.Write((byte)'I'); writer.Write(number); break;
                            case long number: writer.Write((byte)'L'); writer.Write(number); break;
                            case double number: writer.Write((byte)'D'); writer.Write(number); break;
                            // Doubles and ints are turned into their BitConverter bytes before
                            // WriteArray stores them.
                            case double[] array: WriteArray('d', array.Length, array.SelectMany(BitConverter.GetBytes).ToArray()); break;
                            case int[] array: WriteArray('i', array.Length, array.SelectMany(BitConverter.GetBytes).ToArray()); break;
                        }
                    }
                    // Only the property bytes are counted, not the name or the children.
                    long propertiesLength = stream.Position - properties;
                    if (record.Children.Length > 0)
                        WriteList(record.Children);
                    long end = stream.Position;
                    stream.Position = start;
                    // The header holds the record's end as an absolute position in the stream,
                    // then the number of properties, then the byte length of the properties.
                    foreach (long field in new[] { end, record.Values.Length, propertiesLength })
                    {
                        if (wide)
                            writer.Write(field);
                        else
                            writer.Write((uint)field);
                    }
                    // Returns to the end, so the next record follows this record's children.
                    stream.Position = end;
                }
                // Each list ends with an all-zero record the size of a header plus one byte, the
                // top-level list included.
                writer.Write(new byte[wide ? 25 : 13]);
            }
            WriteList(inRecords);
            return stream.ToArray();
        }

        /// <summary>
        /// The records as an ASCII FBX file: `Name: value, value {` ... `}`, arrays as `*N { a: ... }`.
        /// </summary>
        private static string FbxAscii(Record[] inRecords)
        {
            // Numbers are written with the invariant culture, so the decimal separator does not
            // depend on the machine's locale.
            var text = new StringBuilder("; FBX 7.4.0 project file\n");
            string Value(object inValue) => inValue switch
            {
                string s => "\"" + s + "\"",
                double[] a => "*" + a.Length + " {\n a: " + string.Join(",", a.Select(v => v.ToString(CultureInfo.InvariantCulture))) + "\n}",
                int[] a => "*" + a.Length + " {\n a: " + string.Join(",", a) + "\n}",
                _ => Convert.ToString(inValue, CultureInfo.InvariantCulture)
            };
            void WriteList(Record[] inList)
            {
                foreach (Record record in inList)
                {
                    // A record is written as "Name: v1, v2", followed by its children inside
                    // braces when it has any.
                    text.Append(record.Name).Append(": ").Append(string.Join(", ", record.Values.Select(Value)));
                    if (record.Children.Length > 0)
                    {
                        text.Append(" {\n");
                        WriteList(record.Children);
                        text.Append('}');
                    }
                    text.Append('\n');
                }
            }
            WriteList(inRecords);
            return text.ToString();
        }

        /// <summary>
        /// 0 selects the ASCII file, and 7400 and 7500 select the two binary layouts.
        /// </summary>
        [Theory]
        [InlineData(0)]
        [InlineData(7400)]
        [InlineData(7500)]
        public async Task FbxCubeIsImportedAsOneShapeOfTwelveTrianglesWithItsMaterialAndPlacement(int inBinaryVersion)
        {
            byte[] content = inBinaryVersion == 0 ? Encoding.UTF8.GetBytes(FbxAscii(FbxCube(true))) : FbxBinary(inBinaryVersion, FbxCube(false));
            var file = Assert.IsType<FbxFile>(Read(".fbx", content));
            // UpAxis 2 in the global settings is read as a Z up vector.
            Assert.Equal(CoordinateSystemUpVector.Z, file.CoordinateSystemUpVector);

            var (document, _) = await ReadFileSteps.ImportAsync(file, "cube.fbx", 0.001);
            var shape = Assert.IsType<RenderingHybridShape>(Assert.Single(document.Scene.ShapeList));
            // Six quads make 12 triangles, which is 36 indices.
            Assert.Equal(36, shape.Renderings[0].Mesh.TriangleIndices.Length);
            Assert.Equal(new Color(0.8, 0.2, 0.1), shape.Color);
            // The node's translation, in centimetres, is its placement in metres.
            var cube = Assert.Single(document.Scene.AssemblyList.OfType<AssembliesAssembly>(), a => a.UserName == "Cube");
            Point position = cube.Frame.Fr.Po;
            // Rounding to 9 decimals absorbs the floating-point error of the unit conversion.
            Assert.Equal((1.0, 2.0, 3.0), (Math.Round(position.X, 9), Math.Round(position.Y, 9), Math.Round(position.Z, 9)));
        }

        [Fact]
        public void FbxBinaryFileCutShortGivesAnEmptyFile()
        {
            // Half of the bytes stops inside a record, and the reader then gives an FbxFile with
            // no items instead of throwing.
            byte[] content = FbxBinary(7400, FbxCube(false));

            var file = Assert.IsType<FbxFile>(Read(".fbx", content.Take(content.Length / 2).ToArray()));

            Assert.Empty(file.Items);
        }

        /// <summary>
        /// An ASCII file of one node "Node" holding a mesh of the given polygons, one normal per polygon, and the
        /// given node properties.
        /// </summary>
        private static byte[] FbxNodeMesh(double[] inVertices, int[] inPolygons, double[] inNormals, params Record[] inNodeProperties)
        {
            // The same global settings as the cube, with no material, and a model named "Node"
            // whose Properties70 are the ones passed in.
            return Encoding.UTF8.GetBytes(FbxAscii(new[]
            {
                R("FBXHeaderExtension") with { Children = new[] { R("FBXVersion", 7400) } },
                R("GlobalSettings") with { Children = new[] { R("Properties70") with { Children = new[] { P("UpAxis", 2), P("UpAxisSign", 1), P("FrontAxis", 1), P("FrontAxisSign", -1), P("CoordAxis", 0), P("CoordAxisSign", 1), P("UnitScaleFactor", 1.0) } } } },
                R("Objects") with { Children = new[]
                {
                    R("Geometry", 100L, "Geometry::Node", "Mesh") with { Children = new[]
                    {
                        R("Vertices", inVertices), R("PolygonVertexIndex", inPolygons),
                        R("LayerElementNormal", 0) with { Children = new[] { R("MappingInformationType", "ByPolygon"), R("ReferenceInformationType", "Direct"), R("Normals", inNormals) } }
                    } },
                    R("Model", 200L, "Model::Node", "Mesh") with { Children = new[] { R("Properties70") with { Children = inNodeProperties } } }
                } },
                R("Connections") with { Children = new[] { R("C", "OO", 200L, 0L), R("C", "OO", 100L, 200L) } }
            }));
        }

        [Fact]
        public async Task FbxPentagonIsImportedAsThreeTriangles()
        {
            // -5 is the complement of 4, so this is one five-sided polygon 0 to 4. Splitting it
            // gives 3 triangles, which is 9 indices.
            byte[] content = FbxNodeMesh(new double[] { 0, 0, 0, 2, 0, 0, 3, 1, 0, 1, 2, 0, -1, 1, 0 }, new[] { 0, 1, 2, 3, -5 }, new double[] { 0, 0, 1 });
            var file = Assert.IsType<FbxFile>(Read(".fbx", content));

            var (document, _) = await ReadFileSteps.ImportAsync(file, "pentagon.fbx", 0.001);
            var shape = Assert.IsType<RenderingHybridShape>(Assert.Single(document.Scene.ShapeList));
            Assert.Equal(9, shape.Renderings[0].Mesh.TriangleIndices.Length);
        }

        [Fact]
        public async Task FbxNodePostRotationIsUndoneInItsPlacement()
        {
            // The SDK's chain applies the inverse of the post-rotation: 90 degrees about Z turns X to -Y.
            byte[] content = FbxNodeMesh(new double[] { 0, 0, 0, 1, 0, 0, 0, 1, 0 }, new[] { 0, 1, -3 }, new double[] { 0, 0, 1 }, P("PostRotation", 0, 0, 90));
            var file = Assert.IsType<FbxFile>(Read(".fbx", content));

            var (document, _) = await ReadFileSteps.ImportAsync(file, "node.fbx", 0.001);
            var node = Assert.Single(document.Scene.AssemblyList.OfType<AssembliesAssembly>(), a => a.UserName == "Node");
            // The frame's X axis is (0, -1, 0), which is the inverse of the post-rotation applied
            // to X.
            var x = node.Frame.Fr.Vx;
            Assert.Equal((0.0, -1.0, 0.0), (Math.Round(x.X, 9), Math.Round(x.Y, 9), Math.Round(x.Z, 9)));
        }
    }
}
