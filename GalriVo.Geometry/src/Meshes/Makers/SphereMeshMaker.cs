/*
 * Tessellates a sphere shape into one mesh laid out as a latitude-longitude grid, with tdiv steps
 * around the full turn and pdiv steps from pole to pole. Vertices get their positions, normals and
 * texture coordinates from three static helpers. Two triangles per grid cell are then written, and
 * all of them are registered with a single MeshBrowser.
 */
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.Meshes.Makers
{
	public class SphereMeshMaker : WithFacesShapeMeshMaker<ISphereShape>
	{
		int tdiv;
		int pdiv;

			public int Tdiv
			{
			get { return this.tdiv; }
			set { if(this.tdiv==value) return; this.tdiv=value;  }
			}		

			public int Pdiv
			{
			get { return this.pdiv; }
			set { if(this.pdiv==value) return; this.pdiv=value; }
			}		

		/// <summary>
		/// Both counts default to 50, giving 51 × 51 = 2601 vertices and 2 × 50 × 50 = 5000
		/// triangles.
		/// </summary>
		public SphereMeshMaker(MeshMakerParameter inParameters,ISceneObject inOwner,ISphereShape inShape) : base(inParameters,inOwner,inShape)
		{
			this.tdiv = 50;
			this.pdiv = 50;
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

		protected override bool TesselateShape(ISphereShape inShape,IMeshFWriter inWriter,System.Threading.CancellationToken inCancellationToken,System.IProgress<GalriVo.Core.Types.ProgressValue> inProgress)
		{
			try 
			{
				double angleT = Base.Maths.Angle.DegreesToRadians(360.0)/this.tdiv;
				double angleP = Base.Maths.Angle.DegreesToRadians(180.0)/this.pdiv;
				double radius = inShape.Radius;
				var center = inShape.Frame.Po;
				var vx = inShape.Frame.Vx;
				var vy = inShape.Frame.Vy;
				var vz = inShape.Frame.Vz;
				// Each row repeats its first vertex at theta = 2π, and each pole row holds tdiv+1
				// coincident points, so U reaches 1 at the seam instead of wrapping back to 0.
				int vertexCount = (this.pdiv+1) * (this.tdiv+1);
				inWriter.GrowAndFillMeshList(1);
				inWriter.GrowAndFillVertexList(0,vertexCount,RenderingVertexSize.Bytes32);
				inWriter.GrowAndFillTriangleIndicesList(0,(this.pdiv*this.tdiv)*6);
				RenderingVertex32 v = default(RenderingVertex32);
				int vix = 0;
				// Rows are laid out by phi, then theta, so vertex (p,t) sits at index
				// p*(tdiv+1)+t, which the index loop relies on.
				for(int p=0;p<=this.pdiv;++p)
				{
					double phi = p*angleP;
					for(int t=0;t<=this.tdiv;++t)
					{
						double theta = t*angleT;
						double x,y,z;
						GetPosition(theta,phi,radius,center,out x,out y,out z);
						v.X = (float) x;
						v.Y = (float) y;
						v.Z = (float) z;
						double p0,p1,p2;
						GetNormal(theta,phi,out p0,out p1,out p2);
						v.P = (float) p0;
						v.Q = (float) p1;
						v.R = (float) p2;
						double u0,u1;
						GetTextureCoordinate(theta,phi,out u0,out u1);
						v.U = (float) u0;
						v.V = (float) u1;
						inWriter.SetVertex(0,vix,ref v);
						++vix;
					}
				}
				vix = 0;
				for(int p=0;p<this.pdiv;++p)
				{
					for(int t=0;t<this.tdiv;++t)
					{
						// i01 and i11 are the starts of rows p and p+1. Each cell splits into two
						// triangles that share the diagonal from (t,p+1) to (t+1,p).
						int i00 = t;
						int i10 = t+1;
						int i01 = p*(this.tdiv+1);
						int i11 = (p+1)*(this.tdiv+1);
						inWriter.SetTriangleIndices(0,vix,i00+i01,i00+i11,i10+i01);
						vix += 3;
						inWriter.SetTriangleIndices(0,vix,i10+i01,i00+i11,i10+i11);
						vix += 3;
					}
				}
				var browser = new MeshBrowser();
				this.Browsers = new MeshBrowser[]{ browser };
				// The browser lists triangles by number, 0 to 2·pdiv·tdiv − 1, in the order they
				// were written above.
				int[] indices = new int[(this.pdiv*this.tdiv)*2];
				for(int i=0;i<indices.Length;++i)
				{
					indices[i] = i;
				}
				browser.AddTriangles(0,indices);
				// Axis-aligned in world axes, as the vertices are: the cube of half-side radius
				// around the center encloses the sphere.
				inWriter.SetMeshBox(0,new RangeF3D(new Point(center.X - radius,center.Y - radius,center.Z - radius),new Point(center.X + radius,center.Y + radius,center.Z + radius)));
				return true;
			}
			catch(System.Exception ex)
			{
				// Any exception is logged and reported as a failed tessellation.
				Geometry.LogHelper.Exception("SphereMeshMaker.TesselateShape",ex);
				return false;
			}
		}

		/// <summary>
		/// Y is the pole axis: phi = 0 gives (0, r, 0) from the center, and theta = 0 at phi = π/2
		/// gives (0, 0, r). Coordinates are in world axes.
		/// </summary>
		internal static void GetPosition(double theta,double phi,double inRadius,Point inCenter,out double outX,out double outY,out double outZ)
		{
			outX = inRadius * System.Math.Sin(theta) * System.Math.Sin(phi);
			outY = inRadius * System.Math.Cos(phi);
			outZ = inRadius * System.Math.Cos(theta) * System.Math.Sin(phi);
			outX += inCenter.X;
			outY += inCenter.Y;
			outZ += inCenter.Z;
		}

		/// <summary>
		/// The unit-sphere position around the origin serves as the outward normal.
		/// </summary>
		internal static void GetNormal(double theta,double phi,out double outX,out double outY,out double outZ)
		{
			GetPosition(theta,phi,1.0,Base.Geometry.Point.P0,out outX,out outY,out outZ);
		}

		/// <summary>
		/// Maps theta from 0..2π and phi from 0..π to U and V in 0..1.
		/// </summary>
		internal static void GetTextureCoordinate(double theta,double phi,out double outU,out double outV)
		{
			outU = theta / (2 * System.Math.PI);
			outV = phi / System.Math.PI;
		}
	}
}
