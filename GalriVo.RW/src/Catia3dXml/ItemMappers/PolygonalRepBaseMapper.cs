/*
 * Reads one polygonal representation from a 3DXML shape stream with a forward-only XmlTextReader
 * and pushes the results into TItem through abstract setters, so subclasses own the storage. Read
 * walks the children of one Rep element. LOD blocks are skipped. Each Faces block becomes one
 * triangle index array plus per-face triangle ranges and colors. The VertexBuffer is parsed by
 * ReadVertexBuffer, and Edges polylines are welded into shared vertices and segment pairs. Each
 * nested loop consumes up to a matching end element, so the enclosing loop resumes right after it.
 */
namespace GalriVo.RW.Catia3dXml.ItemMappers
{
	using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;
    using csFastFloat;
    using GalriVo.Base.Geometry;

    /// <summary>
    /// ReferenceRepBaseMapper hands this mapper a reader positioned on a Rep start element, which
    /// is the position Read expects.
    /// </summary>
    public abstract class PolygonalRepBaseMapper<TItem> : Catia3dXmlItemMapper<TItem>
		where TItem : class, new()
	{
		protected abstract void SetMasterLodAccuracy(TItem inItem, double inMasterLodAccuracy);
		protected abstract void SetVertexBufferSize(TItem inItem, int inSize, bool inHaveTexture);
		protected abstract void SetVertexBufferPosition(TItem inItem, int inId, double inX, double inY, double inZ);
		protected abstract void SetVertexBufferNormal(TItem inItem, int inId, double inX, double inY, double inZ);
		protected abstract void SetVertexBufferTextureCoordinate(TItem inItem, int inId, double inX, double inY);
		protected abstract void EndVertexBuffer(TItem inItem, bool inShapesAsSurfaces);
		protected abstract void SetTriangleIndices(TItem inItem, int[] inIndices);
		protected abstract void SetEdgeVertexesSize(TItem inItem, int inSize);
		protected abstract void SetEdgeVertex(TItem inItem, int inId, double inX, double inY, double inZ);
		protected abstract void SetEdgeIndices(TItem inItem, int[] inIndices);
		protected abstract void SetFaceIndices(TItem inItem, int inFaceId, int[] inIndices);
		protected abstract void SetFaceColor(TItem inItem, int inFaceId, double inR, double inG, double inB, double inA);
		
		public override string GetSyntax()
		{
			// ReferenceRepBaseMapper looks the mapper up with this exact string when a Rep carries
			// xsi:type PolygonalRepType.
			return "PolygonalRepType";
		}

		protected override void Read(string inSyntax, ICatia3dXmlBinder inBinder, XmlTextReader inReader, TItem inItem, bool inOnlySyntaxData)
		{
			base.Read(inSyntax, inBinder, inReader, inItem, inOnlySyntaxData);

			// Read while the reader is still on the Rep start element; a missing or empty accuracy
			// attribute gives 0.
			string accuracyStr = inReader.GetAttribute("accuracy");
			double accuracy = string.IsNullOrEmpty(accuracyStr) == false ? FastDoubleParser.ParseDouble(accuracyStr, NumberStyles.Float | NumberStyles.AllowThousands, '.') : 0;
			SetMasterLodAccuracy(inItem, accuracy);

			// Counts LOD blocks seen, starting at 1 for the main faces; ReadFace receives it for
			// every face.
			int currentLodIndex = 1;
			// Runs until the closing Rep element; other end elements match none of the element
			// branches below and are passed over.
			while (inReader.Read())
			{
				if (inReader.NodeType == XmlNodeType.Whitespace)
					continue;
				
				if (inReader.NodeType == XmlNodeType.EndElement)
				{
					if (string.Equals("Rep", inReader.Name, StringComparison.Ordinal) == true)
						break;
				}
				
				if (inReader.NodeType == XmlNodeType.Element)
				{
					if (string.Equals("PolygonalLOD", inReader.Name, StringComparison.Ordinal) == true)
					{
						double lodAccuracy = FastDoubleParser.ParseDouble(inReader.GetAttribute("accuracy"), NumberStyles.Float, '.');

						// Only the LOD's Faces block is consumed: the reader moves to its Faces
						// start, then past its matching end, so LOD geometry never reaches the
						// setters and only the counter changes.
						while (inReader.Read())
						{
							if (inReader.NodeType == XmlNodeType.Element)
							{
								if (string.Equals("Faces", inReader.Name, StringComparison.Ordinal) == true)
									break;
							}	
						}

						while (inReader.Read())
						{
							if (inReader.NodeType == XmlNodeType.EndElement)
							{
								if (string.Equals("Faces", inReader.Name, StringComparison.Ordinal) == true)
									break;
							}
						}

						currentLodIndex++;
					}
					else if (string.Equals("Faces", inReader.Name, StringComparison.Ordinal) == true)
					{
						// Concatenated triangle vertex ids of every face in this Faces block,
						// three per triangle; it becomes the single triangle array set at the end.
						List<int> faceIds = new List<int>();
						// Starts at -1 so the first Face gets id 0.
						int faceId = -1;

						while (inReader.Read())
						{
							if (inReader.NodeType == XmlNodeType.EndElement)
							{
								if (string.Equals("Faces", inReader.Name, StringComparison.Ordinal) == true)
									break;
							}

							if (inReader.NodeType == XmlNodeType.Element)
							{
								if (string.Equals("Face", inReader.Name, StringComparison.Ordinal) == true)
								{
									List<int> triangleIds = new List<int>();
									// ReadFace only reads attributes, so the reader stays on the
									// Face element and IsEmptyElement below refers to it.
									ReadFace(inReader, currentLodIndex, accuracy, triangleIds);
									bool isEmptyFace = inReader.IsEmptyElement;

									faceId++;
									bool haveColor = false;
									double red = 0, green = 0, blue = 0, alpha = 0;

									// A self-closing Face has no end element, so this loop must
									// not run or it would consume the following sibling faces.
									while (isEmptyFace == false && inReader.Read())
									{
										if (inReader.NodeType == XmlNodeType.EndElement)
										{
											if (string.Equals("Face", inReader.Name, StringComparison.Ordinal) == true)
												break;
										}

										// Inside SurfaceAttributes the last Color element wins;
										// its four channels are parsed as written, with no range
										// check.
										if (string.Equals("SurfaceAttributes", inReader.Name, StringComparison.Ordinal) == true)
										{
											while (inReader.Read())
											{
												if (inReader.NodeType == XmlNodeType.EndElement)
												{
													if (string.Equals("SurfaceAttributes", inReader.Name, StringComparison.Ordinal) == true)
														break;
												}

												if (inReader.NodeType == XmlNodeType.Element)
												{
													if (string.Equals("Color", inReader.Name, StringComparison.Ordinal) == true)
													{
														string redR = inReader.GetAttribute("red");
														string greenR = inReader.GetAttribute("green");
														string blueR = inReader.GetAttribute("blue");
														string alphaR = inReader.GetAttribute("alpha");
															
														red = FastDoubleParser.ParseDouble(redR, NumberStyles.Float, '.');
														green = FastDoubleParser.ParseDouble(greenR, NumberStyles.Float, '.');
														blue = FastDoubleParser.ParseDouble(blueR, NumberStyles.Float, '.');
														alpha = FastDoubleParser.ParseDouble(alphaR, NumberStyles.Float, '.');
														
														haveColor = true;
													}
												}
											}
										}
									}

									// Faces map to ranges of triangle numbers, not vertex ids,
									// numbered after the triangles of earlier faces. Example: a
									// first face with 12 ids gets triangles 0 to 3; a second with
									// 6 ids, read when faceIds holds 12, gets 4 and 5.
									int indicesSize = triangleIds.Count / 3;
									int[] indices = new int[indicesSize];
									int ppntSize = faceIds.Count / 3;
									for (int i = 0; i < indices.Length; i++)
									{
										indices[i] = ppntSize + i;
									}

									SetFaceIndices(inItem, faceId, indices);
									if (haveColor == true)
										SetFaceColor(inItem, faceId, red, green, blue, alpha);

									// Appended only after the range is computed, since ppntSize
									// must count earlier faces alone.
									faceIds.AddRange(triangleIds);
								}
							}
						}
						
						// Set once per Faces block, after every face's range and color.
						SetTriangleIndices(inItem, faceIds.ToArray());
					}
					else if (string.Equals("VertexBuffer", inReader.Name, StringComparison.Ordinal) == true)
					{
						ReadVertexBuffer(inBinder, inItem, inReader);
					}
					else if (string.Equals("Edges", inReader.Name, StringComparison.Ordinal) == true)
					{
						// Maps each distinct point to a compact id shared by all polylines of this
						// Edges block; ids collects segment endpoint pairs.
						Dictionary<Point, int> edgeVertexIds = new Dictionary<Point, int>();
						List<int> ids = new List<int>();
						
						while (inReader.Read())
						{
							if (inReader.NodeType == XmlNodeType.EndElement)
							{
								if (string.Equals("Edges", inReader.Name, StringComparison.Ordinal) == true)
									break;
							}

							if (inReader.NodeType == XmlNodeType.Element)
							{
								if (string.Equals("Polyline", inReader.Name, StringComparison.Ordinal) == true)
								{
									ReadPolyline(inReader, edgeVertexIds, ids);
								}
							}
						}
						
						// The size is the count of distinct points; each vertex is written at its
						// own id, so dictionary enumeration order does not matter.
						SetEdgeVertexesSize(inItem, edgeVertexIds.Count);
						foreach (KeyValuePair<Point, int> item in edgeVertexIds)
						{
							Point point = item.Key;
							// The float casts round coordinates to single precision before they
							// are passed on as doubles.
							SetEdgeVertex(inItem, item.Value, (float)point.X, (float)point.Y, (float)point.Z);
						}

						SetEdgeIndices(inItem, ids.ToArray());
					}
				}
			}
		}

		static void ReadPolyline(XmlTextReader inReader, Dictionary<Point, int> inSet, List<int> inIds)
		{
			// A missing attribute gives an empty span, which the count below turns into no work.
			ReadOnlySpan<char> verticesStrSpan = inReader.GetAttribute("vertices").AsSpan().Trim();

			// Counts points as commas plus one; the list is parsed only with at least two points,
			// enough for one segment.
			int countSpaces = 1;
			for (int i = 0; i < verticesStrSpan.Length; i++)
			{
				if (verticesStrSpan[i] == ',')
				{
					countSpaces++;
				}
			}

			if (countSpaces > 1)
			{
				int last = -1;
				// The scan reads each point as x, space, y, space, z, with points split by single
				// commas; the loop increment steps over each comma.
				for (int i = 0; i < verticesStrSpan.Length; i++)
				{
					int start = i;
					while (verticesStrSpan[i] != ' ')
					{
						i++;
					}

					double xx = FastDoubleParser.ParseDouble(verticesStrSpan.Slice(start, i - start), NumberStyles.Float | NumberStyles.AllowThousands, '.');
					
					i++;
					start = i;
					while (verticesStrSpan[i] != ' ')
					{
						i++;
					}

					double yy = FastDoubleParser.ParseDouble(verticesStrSpan.Slice(start, i - start), NumberStyles.Float | NumberStyles.AllowThousands, '.');
					
					i++;
					start = i;
					while (i < verticesStrSpan.Length && verticesStrSpan[i] != ',')
					{
						i++;
					}

					double zz = FastDoubleParser.ParseDouble(verticesStrSpan.Slice(start, i - start), NumberStyles.Float | NumberStyles.AllowThousands, '.');

					Point point = new Point(xx, yy, zz);
					// Points already seen keep their first id, so polylines meeting at a point
					// share that vertex.
					if (inSet.TryGetValue(point, out int id) == false)
					{
						id = inSet.Count;
						inSet.Add(point, id);
					}
					
					// Each point after the first adds a segment from the previous one. Example: "0
					// 0 0,1 0 0,1 1 0" in a fresh set gives ids 0, 1, 2 and segments 0-1 and 1-2;
					// last restarts at -1 per call, so separate polylines are never joined.
					if (last != -1)
					{
						inIds.Add(last);
						inIds.Add(id);
					}

					last = id;
				}
			}
		}

		static void ReadFace(XmlTextReader inReader, int inLodIndex, double inAccuracy, List<int> inIds)
		{
            // Appends triangle vertex ids from three attributes in turn: explicit triangles, then
            // strips, then fans.
            ReadOnlySpan<char> trianglesStrSpan = inReader.GetAttribute("triangles").AsSpan().Trim();
			
			// Counts tokens as spaces plus one; a list with a single token is not parsed.
			int countSpaces = 1;
			for (int i = 0; i < trianglesStrSpan.Length; i++)
			{
				if (trianglesStrSpan[i] == ' ')
				{
					countSpaces++;
				}
			}

			if (countSpaces > 1)
			{
				inIds.Capacity += countSpaces;
				
				for (int i = 0; i < trianglesStrSpan.Length; i++)
				{
					int start = i;
					while (i < trianglesStrSpan.Length && trianglesStrSpan[i] != ' ')
					{
						i++;
					}

					int id = Parse.ParseInt(trianglesStrSpan.Slice(start, i - start));
					inIds.Add(id);
				}
			}

			string strips = inReader.GetAttribute("strips");
			// Each comma-separated strip of n ids yields n - 2 triangles from consecutive triples;
			// strips with fewer than three ids yield none.
			if (string.IsNullOrEmpty(strips) == false)
			{
				strips = strips.Trim();
				string[] stripsArray = strips.Split(',');
				if (stripsArray.Length > 0)
				{
					for (int i = 0; i < stripsArray.Length; i++)
					{
						string strip = stripsArray[i];
						strip = strip.Trim();
						string[] identifierStrings = strip.Split(' ');
						int[] identifiers = new int[identifierStrings.Length];
						for (int j = 0; j < identifierStrings.Length; j++)
						{
							identifiers[j] = int.Parse(identifierStrings[j]);
						}

						int lastInsertedIndex = identifiers.Length - 2;
						// Example: strip 0 1 2 3 gives 0 1 2, then for j = 1 the swap gives 1 3 2,
						// so both triangles keep the same winding.
						for (int j = 0; j < lastInsertedIndex; j++)
						{
							// odd case, reverse direction
							if ((j & 1) != 0)
							{
								inIds.Add(identifiers[j]);
								inIds.Add(identifiers[j + 2]);
								inIds.Add(identifiers[j + 1]);
							}
							else
							{
								inIds.Add(identifiers[j]);
								inIds.Add(identifiers[j + 1]);
								inIds.Add(identifiers[j + 2]);
							}
						}
					}
				}
			}

			string fans = inReader.GetAttribute("fans");
			// Each fan shares its first id: "0 1 2 3" gives triangles 0 1 2 and 0 2 3, so a fan of
			// n ids yields n - 2 triangles.
			if (string.IsNullOrEmpty(fans) == false)
			{
				fans = fans.Trim();
				string[] fansArray = fans.Split(',');
				foreach (string fanText in fansArray)
				{
					string fan = fanText.Trim();
					string[] identifierStrings = fan.Split(' ');
					
					// Capacity only pre-sizes the list; Add grows it further as needed.
					inIds.Capacity += ((identifierStrings.Length - 1) / 2) * 3;
					
					int rootNode = int.Parse(identifierStrings[0]);
					for (int i = 1; i < identifierStrings.Length - 1; i++)
					{
						inIds.Add(rootNode);
						inIds.Add(int.Parse(identifierStrings[i]));
						inIds.Add(int.Parse(identifierStrings[i + 1]));
					}
				}
			}
		}

		void ReadVertexBuffer(ICatia3dXmlBinder inBinder, TItem inItem, XmlTextReader inReader)
		{
			// Point count fixed by whichever of Positions, Normals or TextureCoordinates appears
			// first; -1 until then, and the size is set only once.
			int globalSize = -1;
			while (inReader.Read())
			{
				if (inReader.NodeType == XmlNodeType.EndElement)
				{
					if (string.Equals("VertexBuffer", inReader.Name, StringComparison.Ordinal) == true)
					{
						// Finishes the buffer on its closing tag; ShapesAsSurfaces counts as false
						// when the binder or its options are null.
						EndVertexBuffer(inItem, inBinder != null && inBinder.ReaderOptions != null && inBinder.ReaderOptions.ShapesAsSurfaces);
						break;
					}
				}
				
				if (inReader.NodeType == XmlNodeType.Element)
				{
					if (string.Equals("Positions", inReader.Name, StringComparison.Ordinal) == true)
					{
						// Moves from the Positions start element to its text node, whose value
						// holds all points.
						inReader.Read();
						
						ReadOnlySpan<char> valueStr = inReader.Value.AsSpan().Trim();

						// Points are counted as commas plus one, so "0 0 0,1 0 0" gives 2.
						int currentSize = 1;
						for (int i = 0; i < valueStr.Length; i++)
						{
							if (valueStr[i] == ',')
							{
								currentSize++;
							}
						}

						// The first array seen sizes the buffer; a later positions or normals
						// array with a different count throws.
						if (globalSize == -1)
						{
							globalSize = currentSize;
							SetVertexBufferSize(inItem, globalSize, true);
						}
						else if (globalSize != currentSize)
						{
							throw new Exception("VertexBuffer bad sizes");
						}

						// Points are stored in text order, so the first point goes to vertex 0.
						int index = 0;
						for (int i = 0; i < valueStr.Length; i++)
						{
							int start = i;
							while (valueStr[i] != ' ')
							{
								i++;
							}

							double xx = FastDoubleParser.ParseDouble(valueStr.Slice(start, i - start), NumberStyles.Float | NumberStyles.AllowThousands, '.');
							
							i++;
							start = i;
							while (valueStr[i] != ' ')
							{
								i++;
							}

							double yy = FastDoubleParser.ParseDouble(valueStr.Slice(start, i - start), NumberStyles.Float | NumberStyles.AllowThousands, '.');
							
							i++;
							start = i;
							while (i < valueStr.Length && valueStr[i] != ',')
							{
								i++;
							}

							double zz = FastDoubleParser.ParseDouble(valueStr.Slice(start, i - start), NumberStyles.Float | NumberStyles.AllowThousands, '.');
							
							SetVertexBufferPosition(inItem, index++, xx, yy, zz);
						}
					}
					else if (string.Equals("Normals", inReader.Name, StringComparison.Ordinal) == true)
					{
						// Normals use the same text layout and size check as Positions.
						inReader.Read();
						
						ReadOnlySpan<char> valueStr = inReader.Value.AsSpan().Trim();

						int currentSize = 1;
						for (int i = 0; i < valueStr.Length; i++)
						{
							if (valueStr[i] == ',')
							{
								currentSize++;
							}
						}

						if (globalSize == -1)
						{
							globalSize = currentSize;
							SetVertexBufferSize(inItem, globalSize, true);
						}
						else if (globalSize != currentSize)
						{
							throw new Exception("VertexBuffer bad sizes");
						}

						int index = 0;
						for (int i = 0; i < valueStr.Length; i++)
						{
							int start = i;
							while (valueStr[i] != ' ')
							{
								i++;
							}

							double xx = FastDoubleParser.ParseDouble(valueStr.Slice(start, i - start), NumberStyles.Float | NumberStyles.AllowThousands, '.');
							
							i++;
							start = i;
							while (valueStr[i] != ' ')
							{
								i++;
							}

							double yy = FastDoubleParser.ParseDouble(valueStr.Slice(start, i - start), NumberStyles.Float | NumberStyles.AllowThousands, '.');
							
							i++;
							start = i;
							while (i < valueStr.Length && valueStr[i] != ',')
							{
								i++;
							}

							double zz = FastDoubleParser.ParseDouble(valueStr.Slice(start, i - start), NumberStyles.Float | NumberStyles.AllowThousands, '.');
							
							SetVertexBufferNormal(inItem, index++, xx, yy, zz);
						}
					}
					else if (string.Equals("TextureCoordinates", inReader.Name, StringComparison.Ordinal) == true)
					{
						// Only 2D coordinates are read; other dimensions are skipped entirely.
						if (string.Equals(inReader.GetAttribute("dimension"), "2D", StringComparison.Ordinal) == true)
						{
							inReader.Read();
							
							ReadOnlySpan<char> valueStr = inReader.Value.AsSpan().Trim();

							int currentSize = 1;
							for (int i = 0; i < valueStr.Length; i++)
							{
								if (valueStr[i] == ',')
								{
									currentSize++;
								}
							}

							if (globalSize == -1)
							{
								globalSize = currentSize;
								SetVertexBufferSize(inItem, globalSize, true);
							}
							else if (globalSize == currentSize)
							{
								int index = 0;
								for (int i = 0; i < valueStr.Length; i++)
								{
									int start = i;
									while (valueStr[i] != ' ')
									{
										i++;
									}

									double xx = FastDoubleParser.ParseDouble(valueStr.Slice(start, i - start), NumberStyles.Float | NumberStyles.AllowThousands, '.');
									
									i++;
									start = i;
									while (i < valueStr.Length && valueStr[i] != ',')
									{
										i++;
									}

									double yy = FastDoubleParser.ParseDouble(valueStr.Slice(start, i - start), NumberStyles.Float | NumberStyles.AllowThousands, '.');
									
									SetVertexBufferTextureCoordinate(inItem, index++, xx, yy);
								}
							}
						}
					}
				}
			}
		}
	}
}
