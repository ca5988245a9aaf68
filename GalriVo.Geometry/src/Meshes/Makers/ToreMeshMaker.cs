/*
 * Tessellates a torus shape into one mesh over a (u, v) grid, where u runs around the central axis
 * vz and v runs around the tube, both over a full turn. Positions and normals are placed with the
 * shape frame's axes and origin, and the bounding box is grown from every written vertex. Two
 * triangles per cell are written after the vertices and registered with a single MeshBrowser, as
 * in the sphere maker.
 */
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.Meshes.Makers
{
	public class ToreMeshMaker : WithFacesShapeMeshMaker<IToreShape>
	{
		int divU;
		int divV;

			public int DivU
			{
			get { return this.divU; }
			set { if(this.divU==value) return; this.divU=value; }
			}		

			public int DivV
			{
			get { return this.divV; }
			set { if(this.divV==value) return; this.divV=value;  }
			}		

		/// <summary>
		/// Defaults of 90 each give 91 × 91 = 8281 vertices and 2 × 90 × 90 = 16200 triangles.
		/// </summary>
		public ToreMeshMaker(MeshMakerParameter inParameters,ISceneObject inOwner,IToreShape inShape) : base(inParameters,inOwner,inShape)
		{
			this.divU = 90;
			this.divV = 90;
		}

		public override bool IsTolerancesManaged
		{
			get
			{
				return true;
			}
		}

		protected override bool CanTesselate()
		{
			return true;
		}

		protected override bool TesselateShape(IToreShape inShape,IMeshFWriter inWriter,System.Threading.CancellationToken inCancellationToken,System.IProgress<GalriVo.Core.Types.ProgressValue> inProgress)
		{
			// Steps below divide by divU and divV, so fewer than two divisions would yield a
			// degenerate grid.
			if(this.divU<2 || this.divV<2) return false;
			
			try
			{
				// The larger radius is always the ring radius and the smaller the tube radius,
				// whichever of Radius1 and Radius2 holds it.
				double majorRadius = inShape.Radius1 < inShape.Radius2 ? inShape.Radius2 : inShape.Radius1;
				double minorRadius = inShape.Radius1 < inShape.Radius2 ? inShape.Radius1 : inShape.Radius2;
				var vx = inShape.Frame.Vx;
				var vy = inShape.Frame.Vy;
				var vz = inShape.Frame.Vz;
				var po = inShape.Frame.Po;

				int vertexCount = (this.divU+1) * (this.divV+1);
				inWriter.GrowAndFillMeshList(1);
				inWriter.GrowAndFillVertexList(0,vertexCount,RenderingVertexSize.Bytes32);
				inWriter.GrowAndFillTriangleIndicesList(0,(this.divU*this.divV)*6);
				RenderingVertex32 v = default(RenderingVertex32);
				// The box grows with each vertex, so it holds the mesh whatever the frame's turn.
				RangeF3D box = new RangeF3D(RangeF3D.Empty);
				int vix = 0;
				// Dividing by divU while the loop goes to divU makes the last column close the
				// ring exactly at 2π; with divU=90 the step is 2π/90.
				double stepU = 2.0 * System.Math.PI / divU;
				double stepV = 2.0 * System.Math.PI / divV;
				// Vertex (i,j) is stored at i*(divV+1)+j. The first and last rows and columns
				// repeat points of the closed surface.
				for(int i=0;i<=divU;++i)
				{
					double u = i*stepU;
					// Texture coordinates take the raw angles in radians, from 0 to 2π, rather
					// than a 0..1 range.
					v.U = (float) u;
					for(int j=0;j<=divV;++j)
					{
						double vv = j*stepV;
						v.V = (float) vv;
						double x,y,z;
						GetPosition(majorRadius,minorRadius,u,vv,vx,vy,vz,po,out x,out y,out z);
						v.X = (float) x;
						v.Y = (float) y;
						v.Z = (float) z;
						box.Extend(v.X,v.Y,v.Z);

						double p0,p1,p2;
						GetNormal(majorRadius,minorRadius,u,vv,vx,vy,vz,po,out p0,out p1,out p2);
						v.P = (float) p0;
						v.Q = (float) p1;
						v.R = (float) p2;
						inWriter.SetVertex(0,vix,ref v);
						++vix;
					}
				}
				vix = 0;
				for(int i=0;i<divU;++i)
				{
					for(int j=0;j<divV;++j)
					{
						// i01 and i11 are the starts of rows i and i+1. The cell's two triangles
						// share the diagonal from (j+1,i) to (j,i+1).
						int i00 = j;
						int i10 = j+1;
						int i01 = i*(this.divV+1);
						int i11 = (i+1)*(this.divV+1);
						inWriter.SetTriangleIndices(0,vix,i00+i01,i10+i01,i00+i11);
						vix += 3;
						inWriter.SetTriangleIndices(0,vix,i00+i11,i10+i01,i10+i11);
						vix += 3;
					}
				}
				var browser = new MeshBrowser();
				this.Browsers = new MeshBrowser[]{ browser };
				int[] indices = new int[(this.divU*this.divV)*2];
				for(int i=0;i<indices.Length;++i)
				{
					indices[i] = i;
				}
				browser.AddTriangles(0,indices);
				inWriter.SetMeshBox(0,box);
				return true;
			}
			catch(System.Exception ex)
			{
				// Any exception is logged and reported as a failed tessellation.
				Geometry.LogHelper.Exception("ToreMeshMaker.TesselateShape",ex);
				return false;
			}
		}
		
		/// <summary>
		/// r is the distance from the central axis, between major−minor and major+minor. The point
		/// sits at angle u in the vx–vy plane and at minor·sin v along vz, so at u = v = 0 it is po
		/// + (major+minor)·vx.
		/// </summary>
		internal static void GetPosition(double majorRadius,double minorRadius,double inU,double inV,UnitVector vx,UnitVector vy,UnitVector vz,Point po,out double outX,out double outY,out double outZ)
		{
			double r = majorRadius + System.Math.Cos(inV) * minorRadius;
			double c0 = r * System.Math.Cos(inU);
			double c1 = r * System.Math.Sin(inU);
			double v2 =  minorRadius * System.Math.Sin(inV);
			outX = po.X + c0 * vx.X + c1 * vy.X + v2 * vz.X;
			outY = po.Y + c0 * vx.Y + c1 * vy.Y + v2 * vz.Y;
			outZ = po.Z + c0 * vx.Z + c1 * vy.Z + v2 * vz.Z;
		}		

		/// <summary>
		/// Cross product of the u and v tangents of GetPosition's surface. At u = v = 0, tu is
		/// (major+minor)·vy and tv is minor·vz, so n points along vy^vz. Its length is left as the
		/// product gives it.
		/// </summary>
		internal static void GetNormal(double majorRadius,double minorRadius,double inU,double inV,UnitVector vx,UnitVector vy,UnitVector vz,Point po,out double outX,out double outY,out double outZ)
		{
			double cosU = System.Math.Cos(inU);
			double cosV = System.Math.Cos(inV);
			double sinU = System.Math.Sin(inU);
			double sinV = System.Math.Sin(inV);
			Vector tu = (majorRadius + minorRadius * cosV) * (-sinU*vx + cosU*vy);
			Vector tv = -minorRadius * sinV * (cosU*vx + sinU * vy) + minorRadius*cosV*vz;
			Vector n = tu^tv;
			outX = n.X;
			outY = n.Y;
			outZ = n.Z;
		}		
	}

}
