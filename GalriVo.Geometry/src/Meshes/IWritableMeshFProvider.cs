/*
 * Exposes a single-precision writable mesh through one read-only property.
 */
namespace GalriVo.Geometry.Meshes
{
   public interface IWritableMeshFProvider
   {
      IWritableMeshF WritableMesh { get; }
   }
}
