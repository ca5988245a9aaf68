/*
 * Reads little-endian binary PLY bodies with BinaryReader, starting where ReadDataHeader left the
 * base stream. A vertex layout exactly equal to float or double x, y, z is read in a short loop.
 * Any other layout walks the header's property list in order, decoding or skipping each field, so
 * the list must match each record byte for byte. The mesh method then reads faces, either as fixed
 * uchar-counted int lists or property by property with colors. Progress is reported in whole
 * percent, and cancellation is checked after each element.
 */
using System;
using System.IO;
using System.Threading;
using GalriVo.Core.Types;

using GalriVo.Base.Parameters;

namespace GalriVo.RW.Ply
{
	internal partial class PlyReader
	{
        /// <summary>
        /// Reads exactly the declared number of records with no end check, so a shorter stream
        /// makes BinaryReader throw EndOfStreamException.
        /// </summary>
        private static void ReadDataBodyFormatBinaryLittleEndian(PlyFile file, IPointsCloudPlyMapper inMapper, DataHeader header, BinaryReader reader, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			var numberOfElements = header.vertexCount;
			var currentPosition = 0;
			// This is vertices per whole percent: 1000 vertices give 10, so vertex 25 reports 2.
			var percent = numberOfElements / 100d;

			switch (GetVertexReadType(header.vertexProperties))
			{
				// Each vertex takes 12 bytes, three little-endian floats with nothing else in the
				// record.
				case VertexReadType.XYZ_32:

					for (var i = 0; i < numberOfElements; i++)
					{
						if (inProgress != null)
						{
							var newPos = (int)(i / percent);
							if (newPos > currentPosition)
							{
								currentPosition = newPos;
								inProgress.Report(new ProgressValue(newPos));
							}
						}

						var x = reader.ReadSingle();
						var y = reader.ReadSingle();
						var z = reader.ReadSingle();
						inMapper.SetPoint(file, i, x, y, z);
						inCancellationToken.ThrowIfCancellationRequested();
					}
					break;
				// Each vertex takes 24 bytes, and each double is narrowed to float before it
				// reaches the mapper.
				case VertexReadType.XYZ_64:
					for (var i = 0; i < numberOfElements; i++)
					{
						if (inProgress != null)
						{
							var newPos = (int)(i / percent);
							if (newPos > currentPosition)
							{
								currentPosition = newPos;
								inProgress.Report(new ProgressValue(newPos));
							}
						}

						var x = (float)reader.ReadDouble();
						var y = (float)reader.ReadDouble();
						var z = (float)reader.ReadDouble();
						inMapper.SetPoint(file, i, x, y, z);
						inCancellationToken.ThrowIfCancellationRequested();
					}
					break;
				default:
					// These are declared once, outside the loop. A field missing from the layout
					// keeps its value for every vertex, so colors stay 255 and coordinates 0,
					// while fields that are present are overwritten by each record.
					float pointX = 0, pointY = 0, pointZ = 0;
					byte r = 255, g = 255, b = 255, a = 255;
					for (var i = 0; i < numberOfElements; i++)
					{
						if (inProgress != null)
						{
							var newPos = (int)(i / percent);
							if (newPos > currentPosition)
							{
								currentPosition = newPos;
								inProgress.Report(new ProgressValue(newPos));
							}
						}

						// Walks the layout in header order; each case must consume exactly its
						// field's bytes so the next field stays aligned.
						for (int n = 0; n < header.vertexProperties.Count; n++)
						{
							var currentReadTypeField = header.vertexProperties[n];
							switch (currentReadTypeField)
							{
								case DataProperty.R8:
									r = reader.ReadByte();
									break;
								case DataProperty.G8:
									g = reader.ReadByte();
									break;
								case DataProperty.B8:
									b = reader.ReadByte();
									break;
								case DataProperty.A8:
									a = reader.ReadByte();
									break;
								case DataProperty.R16:
									// 16-bit colors keep the high byte, so 0xABCD gives 0xAB.
									r = (byte)(reader.ReadUInt16() >> 8);
									break;
								case DataProperty.G16:
									g = (byte)(reader.ReadUInt16() >> 8);
									break;
								case DataProperty.B16:
									b = (byte)(reader.ReadUInt16() >> 8);
									break;
								case DataProperty.A16:
									a = (byte)(reader.ReadUInt16() >> 8);
									break;
								case DataProperty.R32:
									// Float colors are scaled from 0..1 and truncated, so 0.5
									// gives 127.
									r = (byte)(reader.ReadSingle() * 255f);
									break;
								case DataProperty.G32:
									g = (byte)(reader.ReadSingle() * 255f);
									break;
								case DataProperty.B32:
									b = (byte)(reader.ReadSingle() * 255f);
									break;
								case DataProperty.A32:
									a = (byte)(reader.ReadSingle() * 255f);
									break;
								case DataProperty.SingleX:
									pointX = reader.ReadSingle();
									break;
								case DataProperty.SingleY:
									pointY = reader.ReadSingle();
									break;
								case DataProperty.SingleZ:
									pointZ = reader.ReadSingle();
									break;
								case DataProperty.DoubleX:
									pointX = (float)reader.ReadDouble();
									break;
								case DataProperty.DoubleY:
									pointY = (float)reader.ReadDouble();
									break;
								case DataProperty.DoubleZ:
									pointZ = (float)reader.ReadDouble();
									break;
								// Unnamed fields are skipped by their size; moving
								// BaseStream.Position needs a seekable stream.
								case DataProperty.Data8:
									reader.ReadByte();
									break;
								case DataProperty.Data16:
									reader.BaseStream.Position += 2;
									break;
								case DataProperty.Data32:
									reader.BaseStream.Position += 4;
									break;
								case DataProperty.Data64:
									reader.BaseStream.Position += 8;
									break;
							}
						}
						inMapper.SetPoint(file, i, pointX, pointY, pointZ, r, g, b, a);
						inCancellationToken.ThrowIfCancellationRequested();
					}
					break;
			}
		}

        /// <summary>
        /// Reads all vertices first and then all faces; edges counted in the header are not read
        /// from the body.
        /// </summary>
        private static void ReadDataBodyFormatBinaryLittleEndian(PlyFile file, IMeshPlyMapper inMapper, DataHeader header, BinaryReader reader, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
            int vertex_number = header.vertexCount;
            int face_number = header.faceCount;
            int edges_number = header.edgeCount;
            var currentPosition = 0;
            // Vertices and faces form one progress sequence, so face i reports (vertex_number + i)
            // / percent.
            var percent = (vertex_number + face_number + edges_number) / 100d;

            switch (GetVertexReadType(header.vertexProperties))
			{
				case VertexReadType.XYZ_32:

					for (var i = 0; i < vertex_number; i++)
					{
						if (inProgress != null)
						{
							var newPos = (int)(i / percent);
							if (newPos > currentPosition)
							{
								currentPosition = newPos;
								inProgress.Report(new ProgressValue(newPos));
							}
						}

						var x = reader.ReadSingle();
						var y = reader.ReadSingle();
						var z = reader.ReadSingle();
						inMapper.SetPoint(file, i, x, y, z);
						inCancellationToken.ThrowIfCancellationRequested();
					}
					break;
				case VertexReadType.XYZ_64:
					for (var i = 0; i < vertex_number; i++)
					{
						if (inProgress != null)
						{
							var newPos = (int)(i / percent);
							if (newPos > currentPosition)
							{
								currentPosition = newPos;
								inProgress.Report(new ProgressValue(newPos));
							}
						}

						var x = (float)reader.ReadDouble();
						var y = (float)reader.ReadDouble();
						var z = (float)reader.ReadDouble();
						inMapper.SetPoint(file, i, x, y, z);
						inCancellationToken.ThrowIfCancellationRequested();
					}
					break;
				default:
					float pointX = 0, pointY = 0, pointZ = 0;
					byte r = 255, g = 255, b = 255, a = 255;
					for (var i = 0; i < vertex_number; i++)
					{
						if (inProgress != null)
						{
							var newPos = (int)(i / percent);
							if (newPos > currentPosition)
							{
								currentPosition = newPos;
								inProgress.Report(new ProgressValue(newPos));
							}
						}

                        for (int n = 0; n < header.vertexProperties.Count; n++)
                        {
                            var currentReadTypeField = header.vertexProperties[n];
                            switch (currentReadTypeField)
                            {
                                case DataProperty.R8:
                                    r = reader.ReadByte();
                                    break;
                                case DataProperty.G8:
                                    g = reader.ReadByte();
                                    break;
                                case DataProperty.B8:
                                    b = reader.ReadByte();
                                    break;
                                case DataProperty.A8:
                                    a = reader.ReadByte();
                                    break;
                                case DataProperty.R16:
                                    r = (byte)(reader.ReadUInt16() >> 8);
                                    break;
                                case DataProperty.G16:
                                    g = (byte)(reader.ReadUInt16() >> 8);
                                    break;
                                case DataProperty.B16:
                                    b = (byte)(reader.ReadUInt16() >> 8);
                                    break;
                                case DataProperty.A16:
                                    a = (byte)(reader.ReadUInt16() >> 8);
                                    break;
                                case DataProperty.R32:
                                    r = (byte)(reader.ReadSingle() * 255f);
                                    break;
                                case DataProperty.G32:
                                    g = (byte)(reader.ReadSingle() * 255f);
                                    break;
                                case DataProperty.B32:
                                    b = (byte)(reader.ReadSingle() * 255f);
                                    break;
                                case DataProperty.A32:
                                    a = (byte)(reader.ReadSingle() * 255f);
                                    break;
                                case DataProperty.SingleX:
                                    pointX = reader.ReadSingle();
                                    break;
                                case DataProperty.SingleY:
                                    pointY = reader.ReadSingle();
                                    break;
                                case DataProperty.SingleZ:
                                    pointZ = reader.ReadSingle();
                                    break;
                                case DataProperty.DoubleX:
                                    pointX = (float)reader.ReadDouble();
                                    break;
                                case DataProperty.DoubleY:
                                    pointY = (float)reader.ReadDouble();
                                    break;
                                case DataProperty.DoubleZ:
                                    pointZ = (float)reader.ReadDouble();
                                    break;
                                case DataProperty.Data8:
                                    reader.ReadByte();
                                    break;
                                case DataProperty.Data16:
                                    reader.BaseStream.Position += 2;
                                    break;
                                case DataProperty.Data32:
                                    reader.BaseStream.Position += 4;
                                    break;
                                case DataProperty.Data64:
                                    reader.BaseStream.Position += 8;
                                    break;
                            }
                        }
                        // Colors are decoded here only to keep the record aligned; the mesh mapper
                        // receives the coordinates alone.
                        inMapper.SetPoint(file, i, pointX, pointY, pointZ);
						inCancellationToken.ThrowIfCancellationRequested();
					}
					break;
			}

			switch (GetFaceReadType(header.faceProperties))
			{
				case FaceReadType.IJK_32:
                    {
                        // Reused for every face and grown only when a face has more indices than
                        // its length. Entries past indexCount are left over from earlier faces, so
                        // only the first indexCount passed to SetFace are meaningful.
                        int[] indices = new int[5];
                        for (var i = 0; i < face_number; i++)
                        {
                            if (inProgress != null)
                            {
                                var newPos = (int)((vertex_number + i) / percent);
                                if (newPos > currentPosition)
                                {
                                    currentPosition = newPos;
                                    inProgress.Report(new ProgressValue(newPos));
                                }
                            }

                            // Each record is one count byte followed by that many little-endian
                            // int32 indices, so a triangle takes 1 + 3 * 4 = 13 bytes.
                            var indexCount = reader.ReadByte();
                            if (indexCount > indices.Length)
                            {
                                indices = new int[indexCount];
                            }
                            for (int n = 0; n < indexCount; n++)
                            {
                                indices[n] = reader.ReadInt32();

                            }

                            inMapper.SetFace(file, i, indexCount, indices);
                            inCancellationToken.ThrowIfCancellationRequested();
                        }

                        break;
                    }
				default:
                    { 
                        // Like the vertex colors, these persist across faces and stay 255 when the
                        // face layout has none.
                        byte r = 255, g = 255, b = 255, a = 255;
                        int[] p_tabLoop = null;
                        byte indexCount = 0;
                        for (var i = 0; i < face_number; i++)
                        {
                            if (inProgress != null)
                            {
                                var newPos = (int)((vertex_number + i) / percent);
                                if (newPos > currentPosition)
                                {
                                    currentPosition = newPos;
                                    inProgress.Report(new ProgressValue(newPos));
                                }
                            }

                            // Reset for each face so the index array comes from this record's own
                            // list.
                            p_tabLoop = null;
                            for (int n = 0; n < header.faceProperties.Count; n++)
                            {
                                var currentReadTypeField = header.faceProperties[n];
                                switch (currentReadTypeField)
                                {
                                    case DataProperty.R8:
                                        r = reader.ReadByte();
                                        break;
                                    case DataProperty.G8:
                                        g = reader.ReadByte();
                                        break;
                                    case DataProperty.B8:
                                        b = reader.ReadByte();
                                        break;
                                    case DataProperty.A8:
                                        a = reader.ReadByte();
                                        break;
                                    case DataProperty.R16:
                                        r = (byte)(reader.ReadUInt16() >> 8);
                                        break;
                                    case DataProperty.G16:
                                        g = (byte)(reader.ReadUInt16() >> 8);
                                        break;
                                    case DataProperty.B16:
                                        b = (byte)(reader.ReadUInt16() >> 8);
                                        break;
                                    case DataProperty.A16:
                                        a = (byte)(reader.ReadUInt16() >> 8);
                                        break;
                                    case DataProperty.R32:
                                        r = (byte)(reader.ReadSingle() * 255f);
                                        break;
                                    case DataProperty.G32:
                                        g = (byte)(reader.ReadSingle() * 255f);
                                        break;
                                    case DataProperty.B32:
                                        b = (byte)(reader.ReadSingle() * 255f);
                                        break;
                                    case DataProperty.A32:
                                        a = (byte)(reader.ReadSingle() * 255f);
                                        break;
                                    case DataProperty.Data8:
                                        reader.ReadByte();
                                        break;
                                    case DataProperty.Data16:
                                        reader.BaseStream.Position += 2;
                                        break;
                                    case DataProperty.Data32:
                                        reader.BaseStream.Position += 4;
                                        break;
                                    case DataProperty.Data64:
                                        reader.BaseStream.Position += 8;
                                        break;

                                    // List8 takes the next layout entry as its element type, and
                                    // ++n makes the outer loop skip that entry. For example,
                                    // [List8, Data32, R8, G8, B8] reads a count byte, that many
                                    // int32s, then three color bytes.
                                    case DataProperty.List8:
                                        ++n;
                                        indexCount = reader.ReadByte();
                                        // A new array per face, sized from the count byte, so each
                                        // SetFace call receives a separate array.
                                        p_tabLoop = new int[indexCount];
                                        DataProperty type = header.faceProperties[n];
                                        for (int v = 0; v < p_tabLoop.Length; v++)
                                        {
                                            switch (type)
                                            {
                                                case DataProperty.Data8:
                                                    p_tabLoop[v] = reader.ReadByte(); break;
                                                case DataProperty.Data32:
                                                    p_tabLoop[v] = reader.ReadInt32(); break;
                                            }
                                        }
                                        break;
                                }
                            }

                            // The index count passed is the array length, which equals this
                            // record's count byte.
                            inMapper.SetFace(file, i, p_tabLoop.Length, p_tabLoop, r, g, b, a);
                            inCancellationToken.ThrowIfCancellationRequested();
                        }
                        break;
                    }
			}
		}







    }
}
