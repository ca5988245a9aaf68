using GalriVo.Base.Editables;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Définition de la classe d'interface du gestionnaire de surbrillance 3D.
    /// </summary>
    public interface IHighlight3DManager
    {
        #region Champs
        /// <summary>
        /// La couleur de surbrillance par défaut. Null si la couleur sauvegardée dans les paramètres de de l'utilisateur est prioritaire.
        /// </summary>
        Base.Geometry.Color HighlightColor
        {
            // By this property's own documentation, a null value lets the colour saved in the
            // user's settings take priority over this default.
            get;
            set;
        }

        /// <summary>
        /// La visée en 3D courante
        /// </summary>
        Hit CurrentHit
        {
            // Read-only here. It changes through Update, so it reflects the last hit passed in.
            get;
        }
        #endregion

        #region Méthodes
        /// <summary>
        /// Met à jour la visée visuelle de l'utilisateur en 3D.
        /// </summary>
        /// <param name="inHit">La visée de l'utilisateur.</param>
        void Update(Hit inHit);
        #endregion
    }
}
