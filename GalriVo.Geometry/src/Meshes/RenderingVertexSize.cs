namespace GalriVo.Geometry.Meshes
{
   /// <summary>
   /// The numeric value of each member is the vertex stride in bytes. For example, 3 position
   /// floats plus 3 normal floats is 6 × 4 = 24 bytes.
   /// </summary>
   public enum RenderingVertexSize : byte
   {
      /// <summary>
      /// Taille des sommets contenant uniquement les positions.
      /// </summary>
      Bytes12 = 12,

      /// <summary>
      /// Taille des sommets contenant les positions et les normales.
      /// </summary>
      Bytes24 = 24,

      /// <summary>
      /// Taille des sommets contenant les positions, les normales et les coordonnées de textures.
      /// </summary>
      Bytes32 = 32,

      /// <summary>
      /// Taille des sommets contenant les positions, les normales et les coordonnées de textures.
      /// Permet maintenant de définir une seule couleur differente à chaque sommet.
      /// </summary>
      Bytes40 = 40,

      /// <summary>
      /// Taille des sommets contenant les positions, les normales et les coordonnées de textures.
      /// Permet maintenant de définir une seule couleur differente à chaque sommet.
      /// </summary>
      Bytes48 = 48,

      /// <summary>
      /// Taille des sommets contenant les positions et les couleurs.
      /// </summary>
      Bytes16 = 16,

      // Other names callers use.
      VertexSize12 = Bytes12,
      Vertex24 = Bytes24,
      OneVector24 = Bytes24,
      Vertex40 = Bytes40,
      OneVector40Uchar = Bytes40
   }
}
