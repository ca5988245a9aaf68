/*
 * Builds a fixed-resolution cone for an IConeShape with 94 vertices and 90 triangles. Vertices are
 * one apex, one base center, and 46 rim positions written twice: once with a slanted side normal
 * and once with a downward base normal. Positions are in the shape's local axes, centered on the
 * origin, with the apex at +Height/2 on Y and the base at -Height/2. Side and base triangles go
 * into two separate MeshBrowser groups.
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
	public class ConeMeshMaker : WithFacesShapeMeshMaker<IConeShape>
	{
		public ConeMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner, IConeShape inShape)
			: base(inParameters, inOwner, inShape)
		{
		}

		public override bool IsTolerancesManaged => true;

		protected override bool CanTesselate()
		{
			return true;
		}

		protected override bool TesselateShape(
			IConeShape inShape, 
			IMeshFWriter inWriter, 
			CancellationToken inCancellationToken, 
			IProgress<ProgressValue> inProgress)
		{
			try
			{
				double radius = inShape.Radius;
				double height = inShape.Height;
				UnitVector vx = inShape.Frame.Vx;
				UnitVector vy = inShape.Frame.Vy;
				UnitVector vz = inShape.Frame.Vz;
				Point po = inShape.Frame.Po;
				var vy2 = Vector.VY ^ vz;
				var normal = new Vector(0, 1, 0);
				var angle = normal.GetAngle(vz, vy2);
				// Angular step of 8 degrees; 45 steps close the full circle, so ring 45 lands back
				// on ring 0's position.
				double ri = 8 * Math.PI / 180;

				// 2 * 45 + 2 * 2 = 94 vertices
				// (45 + 45) * 3 = 270 triangles indexes
				int verticesCount = 2 + 46 * 2;
				inWriter.GrowAndFillMeshList(1);
				inWriter.GrowAndFillVertexList(0, verticesCount, RenderingVertexSize.Bytes24);

				int triangleIndicesCount = 45 * 2 * 3;
				inWriter.GrowAndFillTriangleIndicesList(0, triangleIndicesCount);

				var rv24 = new RenderingVertex24();
				rv24.X = 0;
				rv24.Y = (float)height / 2;
				rv24.Z = 0;
				rv24.P = 0;
				rv24.Q = +1;
				rv24.R = 0;
				inWriter.SetVertex(0, 0, ref rv24);

				rv24.X = 0;
				rv24.Y = (float)height / -2;
				rv24.Z = 0;
				rv24.P = 0;
				rv24.Q = -1;
				rv24.R = 0;
				inWriter.SetVertex(0, 1, ref rv24);

				// Y component of the unnormalized side normal (x, r²/h, z), which is proportional
				// to (cos θ, r/h, sin θ). Example: radius 1 and height 2 give (1, 0.5, 0) at θ =
				// 0, about (0.894, 0.447, 0) once made unit.
				double y32 = radius * radius / height;
				int vertexId = 2;
				for (int i = 0; i <= 45; i++)
				{
					double theta = i * ri;
					var x = radius * Math.Cos(theta);
					var z = radius * Math.Sin(theta);

					// We create the normal to the cone 
					rv24.X = (float)x;
					rv24.Y = (float)height / -2;
					rv24.Z = (float)z;
					var pt = new Vector(x, y32, z);
					pt.TryMakeUnit();
					rv24.P = (float)pt.X;
					rv24.Q = (float)pt.Y;
					rv24.R = (float)pt.Z;
					inWriter.SetVertex(0, vertexId, ref rv24);
					vertexId++;

					// We create the normal to the base
					rv24.X = (float)x;
					rv24.Y = (float)height / -2;
					rv24.Z = (float)z;
					rv24.P = 0;
					rv24.Q = -1;
					rv24.R = 0;
					inWriter.SetVertex(0, vertexId, ref rv24);
					vertexId++;
				}

				// Reused as the index slot, advancing by 3 per triangle. Each iteration writes a
				// side triangle from the apex (vertex 0) and a base triangle from the bottom
				// center (vertex 1), linking ring i-1 to ring i. The base triangle lists its rim
				// vertices in the reverse order.
				vertexId = 0;
				for (int i = 1; i <= 45; i++)
				{
					inWriter.SetTriangleIndices(0, vertexId, 0, (i + 1) * 2, i * 2);
					vertexId += 3;
					inWriter.SetTriangleIndices(0, vertexId, 1, i * 2 + 1, (i + 1) * 2 + 1);
					vertexId += 3;
				}

				// We set triangles indexes
				var browser = new MeshBrowser();
				this.Browsers = new[] { browser };
				var indexes = new int[45 * 1];
				// Side triangles sit at even triangle ids 0, 2, …, 88 and base triangles at odd
				// ids 1, …, 89, because the loop above interleaves them.
				for (int i = 0; i < indexes.Length; i++) indexes[i] = i * 2;
				browser.AddTriangles(0, indexes);
				indexes = new int[45 * 1];
				for (int i = 0; i < indexes.Length; i++) indexes[i] = i * 2 + 1;
				browser.AddTriangles(1, indexes);

				// The box is taken in the same local coordinates as the vertices above,
				// centered on the origin.
				inWriter.SetMeshBox(0, new RangeF3D(new Point(-radius, -height / 2, -radius), new Point(radius, height / 2, radius)));
				return true;
			}
			catch (Exception exception)
			{
				LogHelper.Exception("ConeMeshMaker.TesselateShape", exception);
				return false;
			}
		}
	}
}
