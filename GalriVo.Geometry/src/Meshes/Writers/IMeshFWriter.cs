using GalriVo.Base.Geometry;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Meshes.Makers;

namespace GalriVo.Geometry.Meshes.Writers
{
   /// <summary>
   /// Interface permettant d'alimenter un maillage par passes successives.
   /// Les données sauvegardées sont des nombre flottant de precision simple (32 bit).
   /// </summary>
   public interface IMeshFWriter
   {
      /// <summary>
      /// Writes follow a fixed order: BeforeWrite, then GrowAndFillMeshList, then the per-mesh
      /// lists, then the Set calls, then AfterWrite.
      /// </summary>
      MeshBrowser[] Browsers { get; }
      /// <summary>
      /// Upper bound on positions that the writer accepts per mesh.
      /// </summary>
      int PositionsMax { get; }

      void BeforeWrite( IMeshMaker inMeshMaker );
      void AfterWrite( IMeshMaker inMeshMaker );

      /// <summary>
      /// Alimente la premiere dimension
      /// </summary>
      void GrowAndFillMeshList( int inSize );

      /// <summary>
      /// Size the mesh's vertex list before calling SetVertex; the vertex size chosen here should
      /// match the SetVertex overload used.
      /// </summary>
      void GrowAndFillVertexList( int inMeshId, int inSize, RenderingVertexSize inVertexSize );
      /// <summary>
      /// Size the triangle index list before calling SetTriangleIndices for this mesh.
      /// </summary>
      void GrowAndFillTriangleIndicesList( int inMeshId, int inSize );

      /// <summary>
      /// The edge lists are kept apart from the faces and are read back by CreateEdgesMeshes.
      /// </summary>
      void GrowAndFillEdgeVertexList( int inMeshId, int inSize );
      void GrowAndFillEdgeIndicesList( int inMeshId, int inSize );

      void SetVertex( int inMeshId, int inId, ref RenderingVertex12 inVertex );
      void SetVertex( int inMeshId, int inId, ref RenderingVertex24 inVertex );
      void SetVertex( int inMeshId, int inId, ref RenderingVertex32 inVertex );
      void SetVertex( int inMeshId, int inId, ref RenderingVertex40 inVertex );
      void SetVertex( int inMeshId, int inId, ref RenderingVertex48 inVertex );
      void SetVertex( int inMeshId, int inId, ref RenderingColoredVertex16 inVertex );

      /// <summary>
      /// Indices refer to vertices of the same mesh written through SetVertex.
      /// </summary>
      void SetTriangleIndices( int inMeshId, int inId, int inPosition1Indix, int inPosition2Indix, int inPosition3Indix );

      void SetEdgeVertex( int inMeshId, int inId, ref RenderingVertex12 inVertex );
      /// <summary>
      /// Each edge is a segment between two edge vertices.
      /// </summary>
      void SetEdgeIndices( int inMeshId, int inId, int inPosition1Indix, int inPosition2Indix );

      /// <summary>
      /// Bounding box of the mesh, stored with the mesh's data.
      /// </summary>
      void SetMeshBox( int inMeshId, RangeF3D inMeshBox );
   }

   /// <summary>
   /// Interface permettant d'alimenter un maillage par passes successives.
   /// Les données sauvegardées sont des nombre flottant de precision simple (32 bit).
   /// </summary>
   public interface IMeshFWriter<TMesh, TMeshStorage> : IMeshFWriter
       where TMesh : class, new()
       where TMeshStorage : class, new()
   {
      /// <summary>
      /// Loads stored meshes back into the writer; returns false when they cannot be used.
      /// </summary>
      bool Set( TMeshStorage[] inMeshStorages, MeshBrowser[] inBrowsers = null );
      TMeshStorage[] Get();
      /// <summary>
      /// Builds one TMesh for each entry written to the mesh list.
      /// </summary>
      TMesh[] CreateMeshes();
      TMesh[] CreateEdgesMeshes();
   }
}
