#pragma warning disable 1591

using System;
using System.Threading;
using GalriVo.Base.Geometry.Meshes;
using GalriVo.Core.Types;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Meshes.Makers
{
	public class ReadableMeshFMeshMaker : MeshMaker
	{
		private readonly IReadableMeshF readableMesh;
		
		public ReadableMeshFMeshMaker(
			MeshMakerParameter inParameters, 
			ISceneObject inOwner, 
			IReadableMeshF inReadableMesh)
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
			// A source with more positions than the writer accepts is rejected with an exception
			// rather than split.
			if(verticesCount > inWriter.PositionsMax) 
				throw new NotImplementedException("Number of Mesh Positions is too high. TODO : Take account inWriter.PositionsMax, and eventually split mesh");

			inWriter.GrowAndFillMeshList(1);
			// We create vertexes
			var vertexesType = RenderingVertexSize.Bytes12;
			// The layout is chosen in steps: positions only (12 bytes), plus normals (24) when the
			// normal count equals the position count, plus texture coordinates (32) only when
			// normals also match. For example, 100 positions, 100 normals and 0 texture
			// coordinates give the 24-byte layout.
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
			inWriter.GrowAndFillTriangleIndicesList(0, triangleIndicesCount);
			// i is both the source index of the triangle's first corner and the destination slot,
			// so indices keep their order. Each step handles one triangle.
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
			var v12 = new RenderingVertex12();
			for(int i = 0; i < verticesCount; i++)
			{
				readableMesh.GetPosition(i, out float x, out float y, out float z);
				v12.X = x; 
				v12.Y = y; 
				v12.Z = z;
				inWriter.SetVertex(0, i, ref v12);
			}
		}
		
		private void WriteVertexes24(IMeshFWriter inWriter)
		{
			int verticesCount = readableMesh.PositionsCount;
			inWriter.GrowAndFillVertexList(0, verticesCount, RenderingVertexSize.Bytes24);
			var v24 = new RenderingVertex24();
			for(int i = 0; i < verticesCount; i++)
			{
				readableMesh.GetPosition(i, out float x, out float y, out float z);
				v24.X = x; 
				v24.Y = y; 
				v24.Z = z;
				// The x, y, z locals are reused to carry the normal once the position has been
				// stored.
				readableMesh.GetNormal(i, out x, out y, out z);
				v24.P = x; 
				v24.Q = y; 
				v24.R = z;
				inWriter.SetVertex(0, i, ref v24);
			}
		}
		
		private void WriteVertexes32(IMeshFWriter inWriter)
		{
			int verticesCount = readableMesh.PositionsCount;
			inWriter.GrowAndFillVertexList(0, verticesCount, RenderingVertexSize.Bytes32);
			var v32 = new RenderingVertex32();
			for(int i = 0; i < verticesCount; i++)
			{
				readableMesh.GetPosition(i, out float x, out float y, out float z);
				v32.X = x; 
				v32.Y = y; 
				v32.Z = z;
				readableMesh.GetNormal(i, out x, out y, out z);
				v32.P = x; 
				v32.Q = y; 
				v32.R = z;
				readableMesh.GetTextureCoordinate(i, out x, out y);
				v32.U = x; 
				v32.V = y;
				inWriter.SetVertex(0, i, ref v32);
			}
		}
	}
}
#pragma warning restore
