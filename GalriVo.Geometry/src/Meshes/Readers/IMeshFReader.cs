using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Meshes.Readers
{
   /// <summary>
   /// Interface permettant de parcourir une mesh en mode lecture seul.
   /// </summary>
   public interface IMeshFReader
   {
      /// <summary>
      /// Reads should happen between BeforeRead and AfterRead.
      /// </summary>
      void BeforeRead();
      void AfterRead();

      /// <summary>
      /// Mesh identifiers run from 0 to this size minus 1.
      /// </summary>
      int GetMeshListSize();

      /// <summary>
      /// Méthode pour lire les dimensions d'une maille.
      /// </summary>
      /// <param name="inMeshId">Identifiant de la maille. Obligatoirement inférieur à <see cref="GetMeshListSize"/>.</param>
      /// <returns>Dimensions de la maille.</returns>
      int GetVertexListSize( int inMeshId );
      /// <summary>
      /// Number of triangle index entries for the mesh inMeshId.
      /// </summary>
      int GetTriangleIndicesListSize( int inMeshId );
      /// <summary>
      /// Transform that applies to the mesh inMeshId.
      /// </summary>
      Matrix4x4F GetTransform( int inMeshId );

      /// <summary>
      /// Lecture des coordonnées d'un sommet du maillage.
      /// </summary>
      /// <param name="outX">Coordonnée X.</param>
      /// <param name="outY">Coordonnée Y.</param>
      /// <param name="outZ">Coordonnée Z.</param>
      void GetXYZ( int inMeshId, int inId, out float outX, out float outY, out float outZ );
      /// <summary>
      /// Reads the normal components of the vertex as floats.
      /// </summary>
      void GetPQR( int inMeshId, int inId, out float outP, out float outQ, out float outR );
      void GetPosition( int inMeshId, int inId, out PointF outPosition );
      void GetNormal( int inMeshId, int inId, out VectorF outNormal );
      /// <summary>
      /// Fills the caller's vertex in place; the overload sets the vertex layout and therefore its
      /// size.
      /// </summary>
      void GetVertex( int inMeshId, int inId, ref RenderingVertex12 inVertex );
      void GetVertex( int inMeshId, int inId, ref RenderingVertex24 inVertex );
      void GetVertex( int inMeshId, int inId, ref RenderingVertex32 inVertex );

      /// <summary>
      /// Lecture des indices des points qui définissent un triangle.
      /// </summary>
      /// <param name="inPosition1Indix">Indice du premier point du triangle.</param>
      /// <param name="inPosition2Indix">Indice du deuxiemme point du triangle.</param>
      /// <param name="inPosition3Indix">Indice du troisième point du triangle.</param>
      void GetTriangleIndices( int inMeshId, int inId, out int inPosition1Indix, out int inPosition2Indix, out int inPosition3Indix );
   }
}
