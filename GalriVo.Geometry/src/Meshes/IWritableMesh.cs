using GalriVo.Base.Geometry;
using GalriVo.Base.Geometry.Meshes;

namespace GalriVo.Geometry.Meshes
{
   /// <summary>
   /// Interface permettant de construire un mesh à partir d'un faceted.
   /// </summary>
   /// <remarks>
   /// Les points (<see cref="Point3D"/>) sont créés en partagés.
   /// </remarks>
   public interface IWritableMesh : IReadableMesh
   {
      /// <summary>
      /// Set each count before writing items by index; every index must stay below the count set
      /// here.
      /// </summary>
      void SetPositionsCount( int inCount );

      void SetTriangleIndicesCount( int inCount );

      void SetNormalsCount( int inCount );

      void SetTextureCoordinatesCount( int inCount );

      /// <summary>
      /// Double-precision version; IWritableMeshF takes floats for the same data.
      /// </summary>
      void SetPosition( int inIndix, double inX, double inY, double inZ );

      void SetTriangleIndice( int inIndix, int inTriangleIndice );

      void SetNormal( int inIndix, double inX, double inY, double inZ );

      void SetTextureCoordinate( int inIndix, double inX, double inY );
   }

   /// <summary>
   /// Interface permettant de construire un mesh à partir d'un faceted.
   /// </summary>
   /// <remarks>
   /// Les points (<see cref="Point3D"/>) sont créés en partagés.
   /// </remarks>
   public interface IWritableMeshF : IReadableMeshF
   {
      /// <summary>
      /// Single-precision twin of IWritableMesh; set each count before writing items by index.
      /// </summary>
      void SetPositionsCount( int inCount );

      void SetTriangleIndicesCount( int inCount );

      void SetNormalsCount( int inCount );

      void SetTextureCoordinatesCount( int inCount );

      void SetPosition( int inIndix, float inX, float inY, float inZ );

      /// <summary>
      /// Each entry is a position index, so it must be below the positions count.
      /// </summary>
      void SetTriangleIndice( int inIndix, int inTriangleIndice);

      void SetNormal( int inIndix, float inX, float inY, float inZ );

      void SetTextureCoordinate( int inIndix, float inX, float inY );
   }
}
