using System;
using System.Collections.Generic;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers
{
    /// <summary>
    /// Defines the interface for a selection maker.
    /// </summary>
    public interface ISelectionMaker
    {
        /// <summary>
        /// Gets or sets the color of the selection.
        /// </summary>
        SelectionColor Color { get; set; }

        /// <summary>
        /// Gets the accepted <see cref="Highlight3DTopologyFilters"/>.
        /// </summary>
        Highlight3DTopologyFilters AcceptedTopologies { get; }

        /// <summary>
        /// Gets or sets the accepted scene objects.
        /// </summary>
        HashSet<ISceneObject> AcceptedSceneObjects { get; set; }

        /// <summary>
        /// Gets or sets the rejected scene objects.
        /// </summary>
        HashSet<ISceneObject> RejectedSceneObjects { get; set; }

        /// <summary>
        /// Gets or sets the rejected attributes.
        /// </summary>
        SceneObjectAttributes RejectedAttributesFilter { get; set; }

        /// <summary>
        /// Gets or sets the method used to check if a scene object is clickable or not.
        /// </summary>
        Func<ISceneObject, bool> CustomSceneObjectCheckMethod { get; set; }

        /// <summary>
        /// Called when the selection needs to be updated with the current hit.
        /// </summary>
        /// <param name="hit">The hit.</param>
        void MakeSelection(Hit hit);

        /// <summary>
        /// Deeply clone the maker.
        /// </summary>
        ISelectionMaker Clone();
    }
}
