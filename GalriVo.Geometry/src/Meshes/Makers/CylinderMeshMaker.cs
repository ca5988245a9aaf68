/*
 * Tessellates the lateral surface of an ICylinderShape into one grid mesh with no end caps, in
 * world coordinates. Each local point (r cos θ, r sin θ, z) is mapped through the frame origin and
 * axes. Tdiv sets the angular divisions and Hdiv the height divisions; both are 32 by default and
 * are read only when TesselateShape runs. Each vertex carries a position, a radial normal and a
 * texture coordinate in the 32-byte layout, while the bounding box grows vertex by vertex. All
 * triangles go into one MeshBrowser group.
 */
using System;
using System.Threading;
using GalriVo.Base.Geometry;
using GalriVo.Core.Types;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.Meshes.Makers
{
	public class CylinderMeshMaker : WithFacesShapeMeshMaker<ICylinderShape>
	{
		private int tdiv;
		private int hdiv;

		/// <summary>
		/// Setting the same value is ignored. Both counts serve as divisors and sizes, so they need
		/// to be positive.
		/// </summary>
		public int Tdiv { get { return this.tdiv; } set { if (value == tdiv) return; tdiv = value; } }
		public int Hdiv { get { return this.hdiv; } set { if (value == hdiv) return; hdiv = value; } }

		public CylinderMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner, ICylinderShape inShape)
			: base(inParameters, inOwner, inShape)
		{
			this.tdiv = 32;
			this.hdiv = 32;
		}

		public override bool IsTolerancesManaged => true;

		protected override bool CanTesselate()
		{
			return true;
		}
		
		protected override bool TesselateShape(
			ICylinderShape inShape, 
			IMeshFWriter inWriter, 
			CancellationToken inCancellationToken, 
			IProgress<ProgressValue> inProgress)
		{
			try
			{
				double h0 = 0;
				double h1 = inShape.Height;
				double radius = inShape.Radius;
				UnitVector vx = inShape.Frame.Vx;
				UnitVector vy = inShape.Frame.Vy;
				UnitVector vz = inShape.Frame.Vz;
				Point po = inShape.Frame.Po;
				double dangle = 2 * Math.PI / tdiv;
				double dh = (h1 - h0) / hdiv;

				// One extra row and column close the grid: column tdiv repeats column 0's position
				// at θ = 2π, so u can run from 1 to 0 without wrapping. With the defaults this
				// gives 33 × 33 = 1089 vertices and 32 × 32 × 2 = 2048 triangles.
				int verticesCount = (hdiv + 1) * (tdiv + 1);

				inWriter.GrowAndFillMeshList(1);
				inWriter.GrowAndFillVertexList(0, verticesCount, RenderingVertexSize.Bytes32);

				int triangleIndicesCount = hdiv * tdiv * 2 * 3;
				inWriter.GrowAndFillTriangleIndicesList(0, triangleIndicesCount);

				var rv32 = new RenderingVertex32();
				// The box grows with each vertex, so it holds the mesh whatever the frame's turn.
				var box = new RangeF3D(RangeF3D.Empty);
				int vertexId = 0;
				for (int i = 0; i <= hdiv; i++)
				{
					double z = h0 + i * dh;
					for (int j = 0; j <= tdiv; j++)
					{
						double theta = j * dangle;
						GetPosition(theta, z, radius, vx, vy, vz, po, out var x, out var y, out var zNew);
						rv32.X = (float)x;
						rv32.Y = (float)y;
						rv32.Z = (float)zNew;
						box.Extend(rv32.X, rv32.Y, rv32.Z);
						GetNormal(theta, z, vx, vy, vz, po, out var nx, out var ny, out var nz);
						rv32.P = (float)nx;
						rv32.Q = (float)ny;
						rv32.R = (float)nz;
						GetTextureCoordinate(theta, z, out var u, out var v);
						rv32.U = (float)u;
						rv32.V = (float)v;
						inWriter.SetVertex(0, vertexId, ref rv32);
						vertexId++;
					}
				}

				vertexId = 0;
				for (int i = 0; i < hdiv; i++)
				{
					for (int j = 0; j < tdiv; j++)
					{
						// b0 and b1 are the first vertex of rows i and i+1, and each quad splits
						// into two triangles. Example with tdiv 32, i = 0, j = 0: (0, 1, 33) and
						// (1, 34, 33).
						int c0 = j;
						int c1 = j + 1;
						int b0 = i * (tdiv + 1);
						int b1 = (i + 1) * (tdiv + 1);
						inWriter.SetTriangleIndices(0, vertexId, c0 + b0, c1 + b0, c0 + b1);
						vertexId += 3;
						inWriter.SetTriangleIndices(0, vertexId, c1 + b0, c1 + b1, c0 + b1);
						vertexId += 3;
					}
				}

				// We set triangles indexes
				var browser = new MeshBrowser();
				this.Browsers = new[] { browser };
				var indexes = new int[hdiv * tdiv * 2];
				for (int i = 0; i < indexes.Length; i++) indexes[i] = i;
				browser.AddTriangles(0, indexes);

				inWriter.SetMeshBox(0, box);
				return true;
			}
			catch (Exception exception)
			{
				LogHelper.Exception("CylinderMeshMaker.TesselateShape", exception);
				return false;
			}
		}

		private static void GetPosition(
			double inTheta, 
			double inZ, 
			double inRadius, 
			UnitVector vx, 
			UnitVector vy, 
			UnitVector vz, 
			Point po, 
			out double outX, 
			out double outY, 
			out double outZ)
		{
			var a1 = inRadius * Math.Cos(inTheta);
			var b1 = inRadius * Math.Sin(inTheta);
			var c1 = inZ;
			outX = po.X + a1 * vx.X + b1 * vy.X + c1 * vz.X;
			outY = po.Y + a1 * vx.Y + b1 * vy.Y + c1 * vz.Y;
			outZ = po.Z + a1 * vx.Z + b1 * vy.Z + c1 * vz.Z;
		}

		private static void GetNormal(
			double inTheta, 
			double inZ, 
			UnitVector vx, 
			UnitVector vy, 
			UnitVector vz, 
			Point po, 
			out double outX, 
			out double outY, 
			out double outZ)
		{
			// Radial direction only: the frame origin and the axis term (c1 = 0) are left out, so
			// the result depends on θ alone.
			var a1 = Math.Cos(inTheta);
			var b1 = Math.Sin(inTheta);
			var c1 = 0;
			outX = a1 * vx.X + b1 * vy.X + c1 * vz.X;
			outY = a1 * vx.Y + b1 * vy.Y + c1 * vz.Y;
			outZ = a1 * vx.Z + b1 * vy.Z + c1 * vz.Z;
		}

		private static void GetTextureCoordinate(double inTheta, double inZ, out double outU, out double outV)
		{
			// u runs from 1 at θ = 0 down to 0 at θ = 2π. v is 0.5 at z = 0 and falls by 0.5 per
			// unit of height, for example 0 at z = 1.
			outU = 1 - inTheta * 1d / (2 * Math.PI);
			outV = inZ * -0.5 + 0.5;
		}
	}
}
