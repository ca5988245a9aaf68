using GalriVo.Base;
using GalriVo.Base.Editables;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Définition d'une sélection 3D.
    /// </summary>
    /// <remarks>
    /// Contient l'objet sélectionné dans la scène, et sa référence.
    /// </remarks>
    public interface ISelection3D : ISimilar
    {
        #region Champs
        /// <summary>
        /// Sélectionne une référence passée comme argument.
        /// </summary>
        IReference Ref
        {
            // The untyped reference. ISelection3D<TReference> exposes the same element as
            // TReference through Reference.
            get;
        }

        /// <summary>
        /// L'objet qui s'affiche bien en 3D.
        /// </summary>
        /// <remarks>
        /// exemple: Les formes et les assemblages par contre n'ont pas de forme bien déterminé et donc se montrerais par leur boite englobante.
        /// </remarks>
        ISelection3D DisplayableSelection
        {
            // Can differ from this selection. Shapes and assemblies have no well-defined 3D form
            // and are shown through their bounding box instead.
            get;
        }

        /// <summary>
        /// L'objet sélectionné ou fait partie des objets sélectionnés
        /// </summary>
        Scenes.ISceneObject Item
        {
            // The scene object that the Add and Remove overloads compare when their similar flag
            // is set.
            get;
        }

        /// <summary>
        /// La couleur à utiliser lors de l'affichage de la sélection.
        /// </summary>
        SelectionColor Color
        {
            get;
            // Settable, so the display colour can change after the selection is created.
            set;
        }
        #endregion

    }
}
