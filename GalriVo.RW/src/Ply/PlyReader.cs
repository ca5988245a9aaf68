/*
 * Reads a PLY stream in two passes over the same seekable stream. ReadDataHeader parses the text
 * header into a DataHeader holding the format, element counts, per-element property layouts and
 * length unit, then moves the base stream to where the body reader must start. ReadText uses the
 * face count to choose between the mesh mapper and the points-cloud mapper. It gives that mapper
 * the options, unit and sizes, runs the ASCII or little-endian binary body reader, and finishes
 * with the mapper's EndRead. GetVertexReadType and GetFaceReadType compare parsed layouts with
 * fixed arrays so the binary readers can use shorter loops.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using GalriVo.Base.Context;
using GalriVo.Core.Plugins;
using GalriVo.Core.Types;
using GalriVo.Base.Parameters;
using Units = GalriVo.Base.Parameters.Units;

namespace GalriVo.RW.Ply
{
	internal partial class PlyReader
	{

		/// <summary>
		/// Without options, null is passed to each mapper's SetReadOptions in ReadText. Both
		/// mappers are fetched here once and reused by every ReadText call on this instance.
		/// </summary>
		public PlyReader()
		{
			options = null;
			pointsCloudPlyMapper = PlyMapperStore.Current.GetPointsCloudMapper();
			meshPlyMapper = PlyMapperStore.Current.GetMeshMapper();
		}

		public PlyReader(PlyFileReaderOptions inOptions)
		{
			options = inOptions;
			pointsCloudPlyMapper = PlyMapperStore.Current.GetPointsCloudMapper();
			meshPlyMapper = PlyMapperStore.Current.GetMeshMapper();
		}

		/// <summary>
		/// Sets Position on inStream, so the stream must support seeking. faceCount stays -1 when
		/// no face element is declared, so only a positive face count takes the mesh path; a face
		/// element declared with zero faces is read as a points cloud.
		/// </summary>
		public PlyFile ReadText(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{

			var plyFile = new PlyFile();

			pointsCloudPlyMapper.SetReadOptions(options);
			meshPlyMapper.SetReadOptions(options);

			// The StreamReader buffers past the header, so ReadDataHeader repositions the base
			// stream itself before returning. The body readers then wrap the same stream again.
			var header = this.ReadDataHeader(new StreamReader(inStream));            

			pointsCloudPlyMapper.SetLengthUnit(header.unit);
			meshPlyMapper.SetLengthUnit(header.unit);


			if (header.faceCount > 0)
			{
				// The mapper gets all three counts before any point or face is set; edgeCount is
				// passed as parsed, which is -1 when no edge element exists.
				meshPlyMapper.SetSizes(plyFile, header.vertexCount, header.faceCount, header.edgeCount);
				switch (header.dataFormat)
				{
					// The ASCII reader starts at offset 0 and skips the header lines again itself.
					case DataFormat.Ascii:
						ReadDataBodyFormatAscii(plyFile, meshPlyMapper, header, new StreamReader(inStream), inCancellationToken, inProgress);
						break;
					case DataFormat.BinaryLittleEndian:
						ReadDataBodyFormatBinaryLittleEndian(plyFile, meshPlyMapper, header, new BinaryReader(inStream), inCancellationToken, inProgress);
						break;
				}
				meshPlyMapper.EndRead(plyFile, inCancellationToken, inProgress);
			}
			else
			{
				pointsCloudPlyMapper.SetSize(plyFile, header.vertexCount);
				switch (header.dataFormat)
				{
					case DataFormat.Ascii:
						ReadDataBodyFormatAscii(plyFile, pointsCloudPlyMapper, header, new StreamReader(inStream), inCancellationToken, inProgress);
						break;
					case DataFormat.BinaryLittleEndian:
						ReadDataBodyFormatBinaryLittleEndian(plyFile, pointsCloudPlyMapper, header, new BinaryReader(inStream), inCancellationToken, inProgress);
						break;
				}
				pointsCloudPlyMapper.EndRead(plyFile, inCancellationToken, inProgress);
			}

			// Free some memomry
			ApplicationContext.Current.GarbageCollectorHelper.Collect();

			return plyFile;
		}

		
		/// <summary>
		/// Throws ArgumentException for a first line other than 'ply', a format line other than the
		/// two exact strings below, a list whose count type is not uchar, or a type whose width
		/// does not match its property. headerLength sums each line's characters plus one for the
		/// newline and serves only as the binary fallback offset. If the stream ends before
		/// end_header, ReadLine returns null and the Length access throws.
		/// </summary>
		private DataHeader ReadDataHeader(StreamReader reader)
		{
			var header = new DataHeader();
			var headerLength = 0;

			string currentLine;

			// Read magic number             
			currentLine = reader.ReadLine();

			// Checked before its length is counted, so an empty stream gives this error too.
			if (currentLine != "ply")
			{
				throw new ArgumentException("Magic number ('ply') mismatch.");
			}
			headerLength += currentLine.Length + 1;


			// Compared as the whole line, case and spacing included, so only version 1.0 is
			// accepted.
			currentLine = reader.ReadLine();
			headerLength += currentLine.Length + 1;
			// Read data format
			switch (currentLine)
			{
				case "format binary_little_endian 1.0":
					header.dataFormat = DataFormat.BinaryLittleEndian;
					break;
				case "format ascii 1.0":
					header.dataFormat = DataFormat.Ascii;
					break;
				default:
					throw new ArgumentException($"Invalid data format ('{currentLine}'). Should be binary(little endian) or ASCII");
			}



			// Properties that come before any element line go to the vertex list. ignoreLine turns
			// on at an unknown element such as 'element material 2' and drops its properties until
			// the next vertex, face or edge element.
			PropertiesType current = PropertiesType.VertexProperties;
			bool ignoreLine = false;
			// Read properties
			while (true)
			{
				string[] currentData;
				string keyword;

				currentLine = reader.ReadLine();
				headerLength += currentLine.Length + 1;

				if (string.Equals(currentLine, "end_header", StringComparison.Ordinal)) { break; }

				// Lowercased for the comparisons below, so 'RED' matches red, while end_header
				// above is matched on the raw line. Split() breaks on every whitespace character,
				// so a double space yields an empty entry that shifts the indices used below.
				currentData = currentLine.ToLower().Split();
				keyword = currentData[0];

				if (string.Equals(keyword, "comment", StringComparison.Ordinal))
				{
					// The unit is read from the raw comment line. Only the two millimetre
					// spellings change it; any other unit text leaves Meter.
					var index = currentLine.IndexOf("length unit = ");
					if (index > 0)
					{
						if (currentLine.IndexOf("millimètres") != -1 || currentLine.IndexOf("millim�tres") != -1)
						{
							header.unit = Units.Length.MilliMeter;
						}
					}
					continue;
				}
				else if (string.Equals(keyword, "element", StringComparison.Ordinal))
				{
					string elementType;
					string valueString;

					// Convert.ToInt32 throws on a non-numeric count. An element line then falls
					// through to the property check below, where its keyword does not match.
					elementType = currentData[1];
					valueString = currentData[2];

					if (string.Equals(elementType, "vertex", StringComparison.Ordinal))
					{
						header.vertexCount = Convert.ToInt32(valueString);
						current = PropertiesType.VertexProperties;
						ignoreLine = false;
					}
					else if (string.Equals(elementType, "face", StringComparison.Ordinal))
					{
						header.faceCount = Convert.ToInt32(valueString);
						current = PropertiesType.FaceProperties;
						ignoreLine = false;
					}
					else if (string.Equals(elementType, "edge", StringComparison.Ordinal))
					{
						header.edgeCount = Convert.ToInt32(valueString);
						current = PropertiesType.EdgeProperties;
						ignoreLine = false;
					}
					else
					{
						ignoreLine = true;
					}
				}
				if (!ignoreLine)
				{
					if (string.Equals(keyword, "property", StringComparison.Ordinal))
					{
						string valueType;
						string valueName;
						// Invalid marks a name with no special meaning; the type checks below then
						// give it the generic DataN of the declared width.
						DataProperty parsedDataProperty = DataProperty.Invalid;

						valueType = currentData[1];
						valueName = currentData[2];

						// Parse index or rgb property type
						switch (valueName)
						{
							// Names map to their 8-bit or single-precision forms, and the type
							// checks widen them: 'ushort red' becomes R16 and 'double x' becomes
							// DoubleX. intensity is stored as A32.
							case "diffuse_red":
							case "red":
								parsedDataProperty = DataProperty.R8;
								break;
							case "diffuse_green":
							case "green":
								parsedDataProperty = DataProperty.G8;
								break;
							case "diffuse_blue":
							case "blue":
								parsedDataProperty = DataProperty.B8;
								break;
							case "alpha":
								parsedDataProperty = DataProperty.A8;
								break;
							case "intensity":
								parsedDataProperty = DataProperty.A32;
								break;
							case "x":
								parsedDataProperty = DataProperty.SingleX;
								break;
							case "y":
								parsedDataProperty = DataProperty.SingleY;
								break;
							case "z":
								parsedDataProperty = DataProperty.SingleZ;
								break;
						}

						// Parse list
						if (string.Equals(valueType, "list", StringComparison.Ordinal))
						{
							// For 'property list uchar int vertex_indices' the split gives
							// [property, list, uchar, int, vertex_indices]. Index 2 must be uchar,
							// so List8 is appended at once. Indices 3 and 4 then become the
							// element type and name, and the Data32 set for vertex_index(es) is
							// appended below, giving the pair [List8, Data32].
							if (string.Equals(valueName, "uchar", StringComparison.Ordinal))
							{
								parsedDataProperty = DataProperty.List8;
							}
							else
							{
								throw new ArgumentException($"Invalid property type ('{currentLine}').");
							}

							switch (current)
							{
								case PropertiesType.VertexProperties:
									header.vertexProperties.Add(parsedDataProperty);
									break;
								case PropertiesType.FaceProperties:
									header.faceProperties.Add(parsedDataProperty);
									break;
								case PropertiesType.EdgeProperties:
									header.edgeProperties.Add(parsedDataProperty);
									break;
							}

							valueType = currentData[3];
							valueName = currentData[4];
							// only ints are currently supported as list types
							if (valueName == "vertex_index" || valueName == "vertex_indices")
							{
								parsedDataProperty = DataProperty.Data32;
							}
						}

						// Parse type        
						if (valueType == "char" || valueType == "uchar" || valueType == "int8" || valueType == "uint8")
						{
							// Each width branch throws when GetPropertySize of the mapped property
							// differs from the declared width in bytes.
							if (parsedDataProperty == DataProperty.Invalid)
							{
								parsedDataProperty = DataProperty.Data8;
							}
							else if (parsedDataProperty.GetPropertySize() != sizeof(byte))
							{
								throw new ArgumentException($"Invalid property type ('{currentLine}').");
							}
						}
						else if (valueType == "short" || valueType == "ushort" || valueType == "int16" || valueType == "uint16")
						{
							switch (parsedDataProperty)
							{
								case DataProperty.Invalid:
									parsedDataProperty = DataProperty.Data16;
									break;
								case DataProperty.R8:
									parsedDataProperty = DataProperty.R16;
									break;
								case DataProperty.G8:
									parsedDataProperty = DataProperty.G16;
									break;
								case DataProperty.B8:
									parsedDataProperty = DataProperty.B16;
									break;
								case DataProperty.A8:
									parsedDataProperty = DataProperty.A16;
									break;
							}
							if (parsedDataProperty.GetPropertySize() != sizeof(short))
							{
								throw new ArgumentException($"Invalid property type ('{currentLine}').");
							}
						}
						else if (valueType == "int" || valueType == "uint" || valueType == "float" || valueType == "int32" || valueType == "uint32" || valueType == "float32")
						{
							if (parsedDataProperty == DataProperty.Invalid)
							{
								parsedDataProperty = DataProperty.Data32;
							}
							else if (parsedDataProperty.GetPropertySize() != sizeof(int))
							{
								throw new ArgumentException($"Invalid property type ('{currentLine}').");
							}
						}
						else if (valueType == "int64" || valueType == "uint64" || valueType == "double" || valueType == "float64")
						{
							switch (parsedDataProperty)
							{
								case DataProperty.Invalid:
									parsedDataProperty = DataProperty.Data64;
									break;
								case DataProperty.SingleX:
									parsedDataProperty = DataProperty.DoubleX;
									break;
								case DataProperty.SingleY:
									parsedDataProperty = DataProperty.DoubleY;
									break;
								case DataProperty.SingleZ:
									parsedDataProperty = DataProperty.DoubleZ;
									break;
							}
							if (parsedDataProperty.GetPropertySize() != sizeof(long))
							{
								throw new ArgumentException($"Invalid property type ('{currentLine}').");
							}
						}
						else
						{
							throw new ArgumentException($"Unsupported property type ('{currentLine}').");
						}


						// Each list keeps the properties in header order, and the binary readers
						// decode records in exactly this order.
						switch (current)
						{
							case PropertiesType.VertexProperties:
								header.vertexProperties.Add(parsedDataProperty);
								break;
							case PropertiesType.FaceProperties:
								header.faceProperties.Add(parsedDataProperty);
								break;
							case PropertiesType.EdgeProperties:
								header.edgeProperties.Add(parsedDataProperty);
								break;
						}
					}
				}

            }

			// The StreamReader has read an unknown amount ahead, so the raw bytes are scanned
			// again from offset 0 for 'end_header' to find where the body begins.
			if (header.dataFormat == DataFormat.BinaryLittleEndian)
			{               
				reader.BaseStream.Position = 0;
				BinaryReader br = new BinaryReader(reader.BaseStream);
				bool lineEndFound = false;

				// ReadByte throws EndOfStreamException if the bytes run out before a match.
				while (true)
				{
					var b = br.ReadByte();
					if (b == 'e')
					{
						b = br.ReadByte();
						if (b == 'n')
						{
							b = br.ReadByte();
							if (b == 'd')
							{
								b = br.ReadByte();
								if (b == '_')
								{
									b = br.ReadByte();
									if (b == 'h')
									{
										b = br.ReadByte();
										if (b == 'e')
										{
											b = br.ReadByte();
											if (b == 'a')
											{
												b = br.ReadByte();
												if (b == 'd')
												{
													b = br.ReadByte();
													if (b == 'e')
													{ 
														b = br.ReadByte();
														if (b == 'r')
														{
															break;
														}
													}

												}
											}
										}
									}
								}
							}
						}
					}
				}


				// The body starts after LF or CR LF. After any other byte the position falls back
				// to headerLength, which assumes one byte per character and a one-byte line
				// ending.
				var bEndline = br.ReadByte();
				if (bEndline == 10) //unix,mac
				{ 
					lineEndFound = true;
				}
				else if (bEndline == 13)
				{
					bEndline = br.ReadByte();
					if (bEndline == 10) //windows
					{
						lineEndFound = true;
					}
				}

				if (!lineEndFound)
				{ 
					reader.BaseStream.Position = headerLength;
				}

			}
			else
			{
				// ASCII bodies are read by a fresh StreamReader that skips the header lines
				// itself.
				reader.BaseStream.Position = 0;
			}
			
			return header;
		}

		/// <summary>
		/// Only an exact, ordered match counts: float x, y and z give XYZ_32, but adding any
		/// property, such as red, gives Default.
		/// </summary>
		private static VertexReadType GetVertexReadType(List<DataProperty> inDataProperties)
		{
			if (ListEquals(inDataProperties, XYZ_32))
			{
				return VertexReadType.XYZ_32;
			}
			if (ListEquals(inDataProperties, XYZ_64))
			{
				return VertexReadType.XYZ_64;
			}

			return VertexReadType.Default;
		}
		/// <summary>
		/// Only a face layout of exactly [List8, Data32], as produced by 'property list uchar int
		/// vertex_indices', gets the fixed face loop.
		/// </summary>
		private static FaceReadType GetFaceReadType(List<DataProperty> inDataProperties)
		{
			if (ListEquals(inDataProperties, IJK_32))
			{
				return FaceReadType.IJK_32;
			}

			return FaceReadType.Default;
		}

		/// <summary>
		/// Order matters; two nulls compare equal, and one null against a list compares unequal.
		/// </summary>
		private static bool ListEquals(IList<DataProperty> inFirst, IList<DataProperty> inSecond)
		{
			if (inFirst == null && inSecond == null)
			{
				return true;
			}
			if (inFirst == null || inSecond == null)
			{
				return false;
			}

			if (inFirst.Count != inSecond.Count)
			{
				return false;
			}

			for (var i = 0; i < inFirst.Count; i++)
			{
				if (inFirst[i] != inSecond[i])
				{
					return false;
				}
			}

			return true;
		}


		#region Private classes
		/// <summary>
		/// Counts of -1 mean the element was not declared. unit stays Meter unless a comment names
		/// millimetres.
		/// </summary>
		private sealed class DataHeader
		{
			public DataFormat dataFormat = DataFormat.Undefined;

			public readonly List<DataProperty> vertexProperties = new List<DataProperty>(10);
			public int vertexCount = -1;

			public readonly List<DataProperty> faceProperties = new List<DataProperty>(10);
			public int faceCount = -1;

			public readonly List<DataProperty> edgeProperties = new List<DataProperty>(10);
			public int edgeCount = -1;

			public Units.Length unit = Units.Length.Meter;

		}

		private enum DataFormat
		{
			Undefined = -1,
			Ascii = 0,
			BinaryLittleEndian
		}

		private enum Field
		{
			XCoordinateFloat,
			YCoordinateFloat,
			ZCoordinateFloat,
			RColorComponentByte,
			GColorComponentByte,
			BColorComponentByte,
			AColorComponentByte,
			RColorComponentFloat,
			GColorComponentFloat,
			BColorComponentFloat,
			AColorComponentFloat
		}

		private enum PropertiesType : byte
		{ 
			VertexProperties,
			FaceProperties,
			EdgeProperties
		}

		private enum Ret
		{
			EndOfStream = 0,
			EmptyLine = 1,
			Ok = 2
		}

		/// <summary>
		/// Selects the binary vertex loop; Default decodes each listed property in turn.
		/// </summary>
		private enum VertexReadType : byte
		{
			Default = 0,
			XYZ_32 = 1,
			XYZ_64
		}
		private enum FaceReadType : byte
		{
			Default = 0,
			IJK_32 = 1,
		}


		#endregion
		private readonly PlyFileReaderOptions options;
		/// <summary>
		/// Layouts compared with the parsed property lists by ListEquals.
		/// </summary>
		private readonly static DataProperty[] XYZ_32 = { DataProperty.SingleX, DataProperty.SingleY, DataProperty.SingleZ };

		private readonly static DataProperty[] XYZ_64 = { DataProperty.DoubleX, DataProperty.DoubleY, DataProperty.DoubleZ };

		private readonly static DataProperty[] IJK_32 = { DataProperty.List8, DataProperty.Data32 };

		private readonly IPointsCloudPlyMapper pointsCloudPlyMapper;
		private readonly IMeshPlyMapper meshPlyMapper;

	}
}
