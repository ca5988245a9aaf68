using GalriVo.Geometry.Faces;

namespace GalriVo.Geometry.Meshes.Makers
{
   /// <summary>
   /// Permet de modifier le brep par la simplification en cours de chargement ou en cours de sauvegarde.
   /// 
   /// <list type="bullet">
   /// <item><see cref="RemoveHoles"/></item>
   /// </list>
   /// </summary>
   /// <remarks>
   /// Cette class permet d'eviter de devoir implementer des héritages ou des surcharges dans les IMeshGetLoader afin de simplifier les données en cours de charge.
   /// Cette methode permet aussi de simplifier les données en cours de sauvegarde.
   /// </remarks>
   public interface IBrepSimplifier
   {
      /// <summary>
      /// Spécifie si les trous de géométries inferieur à <see cref="RemoveHolesRadius"/> sont supprimés.
      /// </summary>
      bool RemoveHoles { get; set; }

      /// <summary>
      /// Spécifie le rayon en dessous duquel les trous sont supprimés.
      /// Cette valeur dépend de l'unité de la document courant.
      /// </summary>
      double RemoveHolesRadius { get; set; }

      /// <summary>
      /// Must be called before the face queries; returns false when preparation does not succeed.
      /// </summary>
      bool Prepare( IFacesContainer inFacesContainer );

      /// <summary>
      /// inFaceId identifies a face of the container passed to Prepare.
      /// </summary>
      bool FaceIsHole( int inFaceId );

      /// <summary>
      /// True when the face should be left out of the output.
      /// </summary>
      bool SkipFace( int inFaceId );

      bool SkipFaceBound( IFaceBound inFaceBound );
   }
}
