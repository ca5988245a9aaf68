/*
 * Turns a point cloud into a rendering mesh by treating it as a height field over X and Y. Points
 * are binned into square cells sized a hundredth of the shorter extent, at least 0.01, keeping the
 * highest point per cell. Adjacent cells with three or four filled corners become triangles whose
 * point indices are then compacted so only used points are emitted. A cloud narrower than 0.01 on
 * one axis yields a single flat quad at the largest Z.
 */
using System.Collections.Generic;
using GalriVo.Geometry.Algos.Triangulation;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Makers;

namespace GalriVo.Geometry.Algos
{
	internal sealed class Grid
	{
		#region members
		private readonly RenderingColoredVertex16[] points;
		#endregion

		public Grid(RenderingColoredVertex16[] inPoints)
		{
			this.points = inPoints;
		}
		#region methods
		public RenderingMesh ComputMesh()
		{
			return this.ComputMesh(FacetOrientation.CW);
		}

		public RenderingMesh ComputMesh(FacetOrientation inFacetOrientation)
		{
			float xMin = float.MaxValue;
			float xMax = float.MinValue;
			float yMin = float.MaxValue;
			float yMax = float.MinValue;
			for (int i = 0; i < points.Length; i++)
			{
				RenderingColoredVertex16 point = points[i];
				float x = point.X;
				float y = point.Y;
				float z = point.Z;
				if (x < xMin)
				{
					xMin = x;
				}
				if (x > xMax)
				{
					xMax = x;
				}
				if (y < yMin)
				{
					yMin = y;
				}
				if (y > yMax)
				{
					yMax = y;
				}
			}
			var xDist = xMax - xMin;
			var yDist = yMax - yMin;
			// Extents 50 by 3 give a step of 0.03; 50 by 0.5 gives 0.005, raised to the 0.01
			// floor.
			float division = xDist < yDist ? xDist : yDist;
			if (division < 0)
			{
				division *= -1f;
			}
			float step = division / 100f;

			step = step < 0.01f ? 0.01f : step;

			// True only when the shorter extent is below the 0.01 floor, e.g. 0.004, since
			// otherwise step is at most division.
			if (step > division)
			{
				float max = float.MinValue;
				for (int i = 0; i < points.Length; i++)
				{
					RenderingColoredVertex16 point = points[i];
					float z = point.Z;
					if (z > max)
					{
						max = z;
					}
				}
				var quadVertices = new RenderingVertex12[4];
				var indces = new int[6];
				quadVertices[0] = new RenderingVertex12(xMin, yMin, max);
				quadVertices[1] = new RenderingVertex12(xMin, yMax, max);
				quadVertices[2] = new RenderingVertex12(xMax, yMax, max);
				quadVertices[3] = new RenderingVertex12(xMax, yMin, max);

				if (inFacetOrientation == FacetOrientation.CW)
				{
					indces[0] = 0;
					indces[1] = 1;
					indces[2] = 2;
					indces[3] = 0;
					indces[4] = 1;
					indces[5] = 3;
				}
				else
				{
					indces[0] = 0;
					indces[1] = 2;
					indces[2] = 1;
					indces[3] = 0;
					indces[4] = 3;
					indces[5] = 1;
				}
				return new RenderingMesh
				{
					VertexSize = RenderingVertexSize.Bytes12,
					Vertexes12 = quadVertices,
					TriangleIndices = indces
				};
			}
			// Counts round up so the far edge fits: extents 250.5 by 100 give step 1, then 251
			// columns and 100 rows.
			int xAbscissa = (int)(xDist / step);
			int yAbscissa = (int)(yDist / step);
			if (xAbscissa * step < xDist)
			{
				xAbscissa += 1;
			}
			if (yAbscissa * step < yDist)
			{
				yAbscissa += 1;
			}
			// found[x][y] holds the index of the highest point in that cell, or -1 when empty.
			int[][] found = new int[xAbscissa][];
			for (int i = 0; i < found.Length; i++)
			{
				int[] rows = new int[yAbscissa];
				for (int j = 0; j < rows.Length; j++)
				{
					rows[j] = -1;
				}
				found[i] = rows;
			}
			for (int i = 0; i < points.Length; i++)
			{
				RenderingColoredVertex16 point = points[i];
				float x = point.X;
				float y = point.Y;
				float z = point.Z;
				// A point on the maximum edge can compute an index equal to the count and is
				// clamped into the last cell.
				int dotX = (int)((x - xMin) / step);
				int dotY = (int)((y - yMin) / step);
				if (dotX >= xAbscissa)
				{
					dotX = xAbscissa - 1;
				}
				if (dotY >= yAbscissa)
				{
					dotY = yAbscissa - 1;
				}
				int otherZ = found[dotX][dotY];
				// On equal heights the earlier point is kept.
				if (otherZ == -1 || points[otherZ].Z < z)
				{
					found[dotX][dotY] = i;
				}
			}
			var t = new List<IntegerTriangle>(xAbscissa * yAbscissa);
			// Each 2x2 block has a at (i,j), b at (i,j+1), c at (i+1,j) and d at (i+1,j+1); three
			// filled corners give one triangle, four give two split along a-d, fewer give none.
			for (int i = 0; i < found.Length - 1; i++)
			{
				int[] row = found[i];
				int[] otherRow = found[i + 1];
				for (int j = 0; j < row.Length - 1; j++)
				{
					int a = row[j];
					int b = row[j + 1];
					int c = otherRow[j];
					int d = otherRow[j + 1];
					if (a == -1 && b != -1 && d != -1 && c != -1)
					{
						t.Add(new IntegerTriangle(b, d, c));
					}
					else if (a != -1 && b == -1 && d != -1 && c != -1)
					{
						t.Add(new IntegerTriangle(a, d, c));
					}
					else if (a != -1 && b != -1 && d == -1 && c != -1)
					{
						t.Add(new IntegerTriangle(a, b, c));
					}
					else if (a != -1 && b != -1 && d != -1 && c == -1)
					{
						t.Add(new IntegerTriangle(a, b, d));
					}
					else if (a != -1 && b != -1 && d != -1 && c != -1)
					{
						t.Add(new IntegerTriangle(a, b, d));
						t.Add(new IntegerTriangle(a, d, c));
					}
				}
			}
			// Maps an original point index to its compact output index in order of first use: a
			// first triangle of points 5, 9 and 7 maps them to 0, 1 and 2.
			var vertices = new Dictionary<int, int>(t.Count * 3);
			int[] indices = new int[t.Count * 3];
			int v = 0;
			int indx = 0;
			// CW writes triangles as A, C, B and the other orientation as A, B, C. The indices
			// start as original point indices and are then remapped through the vertices dictionary.
			if (inFacetOrientation == FacetOrientation.CW)
			{
				for (int i = 0; i < t.Count; i++)
				{
					IntegerTriangle triangle = t[i];
					indices[indx++] = triangle.A;
					indices[indx++] = triangle.C;
					indices[indx++] = triangle.B;
					if (!vertices.ContainsKey(triangle.A))
					{
						vertices.Add(triangle.A, v++);
					}
					if (!vertices.ContainsKey(triangle.B))
					{
						vertices.Add(triangle.B, v++);
					}
					if (!vertices.ContainsKey(triangle.C))
					{
						vertices.Add(triangle.C, v++);
					}
				}
			}
			else
			{
				for (int i = 0; i < t.Count; i++)
				{
					IntegerTriangle triangle = t[i];
					indices[indx++] = triangle.A;
					indices[indx++] = triangle.B;
					indices[indx++] = triangle.C;
					if (!vertices.ContainsKey(triangle.A))
					{
						vertices.Add(triangle.A, v++);
					}
					if (!vertices.ContainsKey(triangle.B))
					{
						vertices.Add(triangle.B, v++);
					}
					if (!vertices.ContainsKey(triangle.C))
					{
						vertices.Add(triangle.C, v++);
					}
				}
			}
			// Second pass turns the point indices written above into compact vertex indices.
			for (int i = 0; i < indices.Length; i++)
			{
				indices[i] = vertices[indices[i]];
			}
			// Each used point is written at its compact index, dropping its colour.
			var vertex16s = new RenderingVertex12[vertices.Count];
			foreach (var item in vertices)
			{
				vertex16s[item.Value] = new RenderingVertex12(points[item.Key]);
			}
			return new RenderingMesh
			{
				VertexSize = RenderingVertexSize.Bytes12,
				Vertexes12 = vertex16s,
				TriangleIndices = indices
			};
		}

		#endregion
	}
}
