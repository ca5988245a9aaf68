/*
 * Writes an IReadableMesh, read as doubles, into mesh 0 of an IMeshFWriter, narrowing every
 * position, normal and texture coordinate to float. The work is bracketed by BeforeWrite and
 * AfterWrite. The vertex layout is picked from which attribute counts match the position count,
 * one of three helpers writes the vertices, and the triangle indices are then copied in order.
 */
using System;
using System.Threading;
using GalriVo.Base.Geometry.Meshes;
using GalriVo.Core.Types;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Meshes.Makers
{
	public class ReadableMeshMeshMaker : MeshMaker
	{
	    private readonly IReadableMesh readableMesh;
	    
	    public ReadableMeshMeshMaker(
	        MeshMakerParameter inParameters, 
	        ISceneObject inOwner, 
	        IReadableMesh inReadableMesh)
		    : base(inParameters, inOwner)
	    {
	        this.readableMesh = inReadableMesh;
	    }
	    
		public override bool IsTolerancesManaged => false;

		public override bool Tesselate(
			IMeshFWriter inWriter, 
			CancellationToken inCancellationToken, 
			IProgress<ProgressValue> inProgress)
		{
		    inWriter.BeforeWrite(this);

		    int verticesCount = readableMesh.PositionsCount;
			// A mesh larger than the writer's PositionsMax throws NotImplementedException before
			// any mesh list is grown; splitting is not attempted.
			if(verticesCount > inWriter.PositionsMax) 
				throw new NotImplementedException("Number of Mesh Positions is too high. TODO : Take account inWriter.PositionsMax, and eventually split mesh");

			inWriter.GrowAndFillMeshList(1);
		    // We create vertexes
			var vertexesType = RenderingVertexSize.Bytes12;
			// Texture coordinates are only taken when normals match too. A mesh with matching
			// texture coordinates but a differing normal count falls back to the 12-byte layout.
			if(readableMesh.NormalsCount == verticesCount)
			{
				vertexesType = RenderingVertexSize.Bytes24;
				if(readableMesh.TextureCoordinatesCount == verticesCount) vertexesType = RenderingVertexSize.Bytes32;
			}
			switch(vertexesType)
			{
				case RenderingVertexSize.Bytes12: this.WriteVertexes12(inWriter); break;
				case RenderingVertexSize.Bytes24: this.WriteVertexes24(inWriter); break;
				case RenderingVertexSize.Bytes32: this.WriteVertexes32(inWriter); break;
			}
			// We create triangles indexes
			int triangleIndicesCount = readableMesh.TriangleIndicesCount;
			// The index list is sized from the source count. The loop walks it three entries at a
			// time and writes each triple into the same slot i.
			inWriter.GrowAndFillTriangleIndicesList(0, triangleIndicesCount);
			for(int i = 0; i < triangleIndicesCount; i+=3)
			{
				readableMesh.GetTriangleIndice(i, out int i1);
				readableMesh.GetTriangleIndice(i+1, out int i2);
				readableMesh.GetTriangleIndice(i+2, out int i3);
				inWriter.SetTriangleIndices(0, i, i1, i2, i3);
			}
			
			inWriter.AfterWrite(this);
			return true;
		}
		
		private void WriteVertexes12(IMeshFWriter inWriter)
		{
			int verticesCount = readableMesh.PositionsCount;
			inWriter.GrowAndFillVertexList(0, verticesCount, RenderingVertexSize.Bytes12);
			RenderingVertex12 v12 = new RenderingVertex12();
			for(int i = 0; i < verticesCount; i++)
			{
				readableMesh.GetPosition(i, out double x, out double y, out double z);
				// Casting to float rounds each double to single precision, about seven significant
				// digits, so very large coordinates lose fine detail.
				v12.X = (float)x;
				v12.Y = (float)y; 
				v12.Z = (float)z;
				inWriter.SetVertex(0, i, ref v12);
			}
		}
		
		private void WriteVertexes24(IMeshFWriter inWriter)
		{
			int verticesCount = readableMesh.PositionsCount;
			inWriter.GrowAndFillVertexList(0, verticesCount, RenderingVertexSize.Bytes24);
			RenderingVertex24 v24 = new RenderingVertex24();
			for(int i = 0; i < verticesCount; i++)
			{
				readableMesh.GetPosition(i, out double x, out double y, out double z);
				v24.X = (float)x; 
				v24.Y = (float)y; 
				v24.Z = (float)z;
				readableMesh.GetNormal(i, out x, out y, out z);
				v24.P = (float)x; 
				v24.Q = (float)y; 
				v24.R = (float)z;
				inWriter.SetVertex(0, i, ref v24);
			}
		}
		
		private void WriteVertexes32(IMeshFWriter inWriter)
		{
			int verticesCount = readableMesh.PositionsCount;
			inWriter.GrowAndFillVertexList(0, verticesCount, RenderingVertexSize.Bytes32);
			RenderingVertex32 v32 = new RenderingVertex32();
			for(int i = 0; i < verticesCount; i++)
			{
				readableMesh.GetPosition(i, out double x, out double y, out double z);
				v32.X = (float)x; 
				v32.Y = (float)y; 
				v32.Z = (float)z;
				readableMesh.GetNormal(i, out x, out y, out z);
				v32.P = (float)x; 
				v32.Q = (float)y; 
				v32.R = (float)z;
				// The same double locals carry the texture coordinate; only x and y are filled, as
				// U and V.
				readableMesh.GetTextureCoordinate(i, out x, out y);
				v32.U = (float)x; 
				v32.V = (float)y;
				inWriter.SetVertex(0, i, ref v32);
			}
		}
	}
}
