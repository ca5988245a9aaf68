namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// La Couleur de surbrillance de la sélection
    /// </summary>
    public enum SelectionColor
    {
        /// <summary>
        /// Pas de couleur. Généralement pour utiliser la couleur saisie par l'utilisateur.
        /// </summary>
        None = 0,
        /// <summary>
        /// Première couleur de position.
        /// </summary>
        First = 1,
        /// <summary>
        /// Deuxième couleur de position.
        /// </summary>
        Second = 2,
        /// <summary>
        /// Troisième couleur de position.
        /// </summary>
        Third = 3,
        /// <summary>
        /// Quatrième couleur de position.
        /// </summary>
        Fourth = 4,
        /// <summary>
        /// Cinquième couleur de position.
        /// </summary>
        Fifth = 5,
        /// <summary>
        /// Couleur de surbrillance par défaut
        /// </summary>
        Highlight = 100,
        /// <summary>
        /// Couleur de prévisualisation de sélection.
        /// </summary>
        Preview = 101
    }
}
