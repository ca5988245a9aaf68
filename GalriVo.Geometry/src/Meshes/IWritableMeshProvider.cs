/*
 * Exposes a double-precision writable mesh through one read-only property.
 */
namespace GalriVo.Geometry.Meshes
{
   public interface IWritableMeshProvider
   {
      IWritableMesh WritableMesh { get; }
   }
}
