using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Meshes
{
   /// <summary>
   /// Interface commune entre la créationdes Mesh (depuis les shape) et les meshStorage
   /// </summary>
   public interface IMeshGenerator
   {
      /// <summary>
      /// Méthode pour créer les IMeshMaker
      /// </summary>
      IMeshMaker CreateMeshMaker( MeshMakerParameter inParameters, ISceneObject inOwner );

      /// <summary>
      /// Méthode pour créer les LodMesh à partir d'un BREP
      /// </summary>
      TMesh[] CreateMesh<TMesh, TMeshStorage>( MeshMakerParameter inParameters, IMeshFWriter<TMesh, TMeshStorage> inWriter ) where TMesh : class, new() where TMeshStorage : class, new();
   }
}
