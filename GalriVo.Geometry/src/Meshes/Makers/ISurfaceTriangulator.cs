/*
 * Triangulates within linear and angular tolerances; the id counter passes by ref so it can
 * advance.
 */
namespace GalriVo.Geometry.Meshes.Makers
{
   public interface ISurfaceTriangulator
   {
      MeshMakerTriangulation Triangulate( double inLinearTolerance, double inAngularTolerance, ref int ioUniqueId );
   }
}
