using GalriVo.Geometry.SelectionsMakers;
using System;
using System.ComponentModel;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Les évènements de changement des objets qui seront sélectionnés dans la scène 3D
    /// </summary>
    public delegate void SelectionChangedEventHandler(ISelection3DManager inSender, SelectionChangedEventArgs inEvent);

    /// <summary>
    /// Les évènements de changement du mode de sélection dans la scène 3D
    /// </summary>
    public delegate void SelectionMakerChangedEventHandler(ISelection3DManager inSender, EventArgs inEvent);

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

    /// <summary>
    /// Définition du gestionnaire de sélection 3D
    /// </summary>
    public interface ISelection3DManager : INotifyPropertyChanged
    {
        #region Champs
        /// <summary>
        /// Le mode de sélection courant.
        /// </summary>
        ISelectionMaker CurrentSelectionMaker
        {
            // Read-only here. It changes through either SetCurrent overload, whose changes are
            // reported by SelectionMakerChanged.
            get;
        }
        #endregion

        #region Méthodes
        /// <summary>
        /// Initilise un nouveau mode de sélection.
        /// </summary>
        /// <param name="inSelectionMaker">Le mode de sélection voulu.</param>
        void SetCurrent(ISelectionMaker inSelectionMaker);

        /// <summary>
        /// Initilise un nouveau mode de sélection selon les filtres passés en argument.
        /// </summary>
        /// <param name="inAcceptedTopologies">Les éléments tolérés dans la sélection.</param>
        /// <returns>L'implémentation du mode de sélecion correspondant aux filtres passés en argument. Null si aucun mode de sélection n'a été initilisé.</returns>
        ISelectionMaker SetCurrent(Highlight3DTopologyFilters inAcceptedTopologies);

        /// <summary>
        /// Obtient le mode de sélection associé aux filtres passés en argument. Crée ce mode de sélection s'il n'existe pas déjà.
        /// </summary>
        /// <param name="inAcceptedTopologies">Les filtres de sélection pour le mode de sélection recherché.</param>
        /// <returns>Le mode de sélection associé aux filtres passés en argument.</returns>
        ISelectionMaker GetDefaultSelectionMaker(Highlight3DTopologyFilters inAcceptedTopologies);

        /// <summary>
        /// Ajoute un mode de sélection à la liste des modes de sélections par défaut.
        /// </summary>
        /// <param name="inSelectionMaker">Le mode de sélection à ajouter à la liste des modes de sélections par défaut.</param>
        /// <returns><c>true</c> si un mode de sélection par défaut a bien été rajouté, <c>false</c> sinon.</returns>
        bool AddDefaultSelectionMaker(ISelectionMaker inSelectionMaker);

        /// <summary>
        /// Le total des objets sélectionnés
        /// </summary>
        int Count
        {
            // Valid indices for Get and RemoveAt run from 0 to Count minus 1. The result on an
            // index outside that range is not defined by this contract.
            get;
        }

        /// <summary>
        /// Obtient l'objet sélétionné de l'indix passé en argument
        /// </summary>
        /// <param name="inIndix">L'indix dans la selection3D</param>
        /// <returns>Le ISelection3D demandé</returns>
        ISelection3D Get(int inIndix);

        /// <summary>
        /// Inverse un élement de la sélection courante.
        /// </summary>
        /// <param name="inSelection">La sélection sur laquelle on veut travaillé à l'envers</param>
        void Reverse(ISelection3D inSelection);

        /// <summary>
        /// Ajoute un objet à la liste des sélections.
        /// </summary>
        /// <param name="inSelection">L'objet à ajouté à la sélection.</param>
        /// <param name="inSimilar"><c>true</c> Si l'on veut que l'élément inSelection soit rajouté au SelectionManager uniquement s'il n'a pas déjà le même objet 3D comme "Item", <c>false</c> sinon.</param>
        /// <returns><c>true</c> si un élément a été effictivement rajouté à la sélection, <c>false</c> sinon.</returns>
        bool Add(ISelection3D inSelection, bool inSimilar);

        /// <summary>
        /// Ajoute un objet à la liste des sélections.
        /// </summary>
        /// <param name="inSelection">L'objet à ajouté à la sélection.</param>
        /// <param name="inSimilar"><c>true</c> Si l'on veut que l'élément inSelection soit rajouté au SelectionManager uniquement s'il n'a pas déjà le même objet 3D comme "Item", <c>false</c> sinon.</param>
        /// <param name="inNotify"><c>true</c> Si l'on veut notifier que l'objet à bien été ajouté à la sélection, <c>false</c> si cette notification peut attendre.</param>
        /// <returns><c>true</c> si un élément a été effictivement rajouté à la sélection, <c>false</c> sinon.</returns>
        bool Add(ISelection3D inSelection, bool inSimilar, bool inNotify);

        /// <summary>
        /// Supprime un objet de l'ensemble des éléments sélectionnés
        /// </summary>
        /// <param name="inSelection">L'objet à supprimé à la sélection.</param>
        /// <param name="inSimilar"><c>true</c> Si l'on veut que l'élément inSelection soit supprimé à la sélection pour tout les éléments de même nature uniquement, <c>false</c> sinon.</param>
        /// <returns><c>true</c> si un élément a effictivement été retiré de la sélection, <c>false</c> sinon.</returns>
        bool Remove(ISelection3D inSelection, bool inSimilar);

        /// <summary>
        /// Supprime un objet de l'ensemble des éléments sélectionnés
        /// </summary>
        /// <param name="inSelection">L'objet à supprimé à la sélection.</param>
        /// <param name="inSimilar"><c>true</c> Si l'on veut que l'élément inSelection soit supprimé à la sélection pour tout les éléments de même nature uniquement, <c>false</c> sinon.</param>
        /// <param name="inNotify"><c>true</c> Si l'on veut notifier que l'objet à bien été supprimé à la sélection, <c>false</c> si cette notification peut attendre.</param>
        /// <returns><c>true</c> si un élément a effictivement été retiré de la sélection, <c>false</c> sinon.</returns>
        bool Remove(ISelection3D inSelection, bool inSimilar, bool inNotify);

        /// <summary>
        /// Supprime un élément à l'indix passée en argument
        /// </summary>
        /// <param name="inIndix">L'indix dans la selection de l'élément à enlever</param>
        void RemoveAt(int inIndix);

        /// <summary>
        /// Supprime un élément à l'indix passée en argument
        /// </summary>
        /// <param name="inIndix">L'indix dans la selection de l'élément à enlever</param>
        /// <param name="inNotify"><c>true</c> Si l'on veut notifier que l'objet à bien été supprimé à la sélection, <c>false</c> si cette notification peut attendre.</param>
        void RemoveAt(int inIndix, bool inNotify);

        /// <summary>
        /// Retire tout les objets de la sélection
        /// </summary>
        void Clear();
        #endregion

        #region Événements
        /// <summary>
        /// L'événement de notification de mise à jour de la liste des sélections.
        /// </summary>
        event SelectionChangedEventHandler SelectionChanged;
        
        /// <summary>
        /// L'événement de notification du mode de sélection.
        /// </summary>
        event SelectionMakerChangedEventHandler SelectionMakerChanged;
        #endregion
    }
}
