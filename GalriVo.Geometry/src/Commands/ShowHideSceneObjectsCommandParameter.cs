using System;
using System.Collections.Generic;
using GalriVo.Base.Commands;
using GalriVo.Base.Documents;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Commands
{
    /// <summary>
    /// Represents the command parameter for the <see cref="ShowHideSceneObjectsCommand" />.
    /// </summary>
    public sealed class ShowHideSceneObjectsCommandParameter : CommandParameters
    {
        private readonly bool manageUndoRedo;
        private readonly IList<ISceneObject> sceneObjectsToHide;
        private readonly IList<ISceneObject> sceneObjectsToShow;

        /// <summary>
        /// Creates a new instance of the <see cref="ShowHideSceneObjectsCommandParameter"/> class.
        /// </summary>
        /// <param name="inSceneObjectToHide">The scene object to hide.</param>
        /// <param name="inSceneObjectToShow">The scene object to show.</param>
        public ShowHideSceneObjectsCommandParameter(
            ISceneObject inSceneObjectToHide, ISceneObject inSceneObjectToShow)
        {
            manageUndoRedo = true;

            // A null object gives a null list rather than a list holding null, so passing two
            // nulls makes the command fail.
            sceneObjectsToHide = inSceneObjectToHide != null ? new ISceneObject[] { inSceneObjectToHide } : null;
            sceneObjectsToShow = inSceneObjectToShow != null ? new ISceneObject[] { inSceneObjectToShow } : null;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ShowHideSceneObjectsCommandParameter"/> class.
        /// </summary>
        /// <param name="inSceneObjectsToHide">The scene objects to hide.</param>
        /// <param name="inSceneObjectsToShow">The scene objects to show.</param>
        public ShowHideSceneObjectsCommandParameter(
            IList<ISceneObject> inSceneObjectsToHide, IList<ISceneObject> inSceneObjectsToShow)
        {
            manageUndoRedo = true;

            // The lists are kept by reference and not copied, so changes the caller makes later
            // are seen at execution time.
            sceneObjectsToHide = inSceneObjectsToHide;
            sceneObjectsToShow = inSceneObjectsToShow;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ShowHideSceneObjectsCommandParameter"/> class.
        /// </summary>
        /// <param name="inSceneObjectsToHide">The scene objects to hide.</param>
        /// <param name="inSceneObjectsToShow">The scene objects to show.</param>
        /// <param name="inManageUndoRedo">Value indicating whether the undo/redo operation must be managed.</param>
        public ShowHideSceneObjectsCommandParameter(
            IList<ISceneObject> inSceneObjectsToHide, IList<ISceneObject> inSceneObjectsToShow, bool inManageUndoRedo)
        {
            manageUndoRedo = inManageUndoRedo;

            sceneObjectsToHide = inSceneObjectsToHide;
            sceneObjectsToShow = inSceneObjectsToShow;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ShowHideSceneObjectsCommandParameter"/> class.
        /// </summary>
        /// <param name="inDocument">The document.</param>
        /// <param name="inMacroAction">The macro action.</param>
        public ShowHideSceneObjectsCommandParameter(IDocument inDocument, ShowHideSceneObjectsMacroAction inMacroAction)
        {
            manageUndoRedo = true;

            // A null identifier array stays null, keeping the difference from an empty array that
            // DoTheJob relies on.
            if (inMacroAction.SceneObjectToHideIdentifiers == null)
            {
                sceneObjectsToHide = null;
            }
            else
            {
                // The resolved arrays keep the recorded length and order, with unresolved entries
                // left null.
                sceneObjectsToHide = new ISceneObject[inMacroAction.SceneObjectToHideIdentifiers.Length];

                for (int i = 0; i < inMacroAction.SceneObjectToHideIdentifiers.Length; i++)
                {
                    Guid identifier = inMacroAction.SceneObjectToHideIdentifiers[i];

                    ISceneObject sceneObject = null;
                    // Guid.Empty is never looked up and always resolves to null.
                    bool foundIt = identifier == Guid.Empty ?
                        false : inDocument.TryGetByIdentifier(identifier, out sceneObject);

                    if (!foundIt) { sceneObjectsToHide[i] = null; continue; }

                    sceneObjectsToHide[i] = sceneObject;
                }
            }

            if (inMacroAction.SceneObjectToShowIdentifiers == null)
            {
                sceneObjectsToShow = null;
            }
            else
            {
                sceneObjectsToShow = new ISceneObject[inMacroAction.SceneObjectToShowIdentifiers.Length];

                for (int i = 0; i < inMacroAction.SceneObjectToShowIdentifiers.Length; i++)
                {
                    Guid identifier = inMacroAction.SceneObjectToShowIdentifiers[i];

                    ISceneObject sceneObject = null;
                    bool foundIt = identifier == Guid.Empty ?
                        false : inDocument.TryGetByIdentifier(identifier, out sceneObject);

                    if (!foundIt) { sceneObjectsToShow[i] = null; continue; }

                    sceneObjectsToShow[i] = sceneObject;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the undo/redo operation must be managed.
        /// </summary>
        /// <value>
        /// A value indicating whether the undo/redo operation must be managed.
        /// </value>
        public bool ManageUndoRedo
        {
            get
            {
                return manageUndoRedo;
            }
        }

        /// <summary>
        /// Gets the scene objects to hide.
        /// </summary>
        /// <value>
        /// The scene objects to hide.
        /// </value>
        public IList<ISceneObject> SceneObjectsToHide
        {
            get
            {
                return sceneObjectsToHide;
            }
        }

        /// <summary>
        /// Gets the scene objects to show.
        /// </summary>
        /// <value>
        /// The scene objects to show.
        /// </value>
        public IList<ISceneObject> SceneObjectsToShow
        {
            get
            {
                return sceneObjectsToShow;
            }
        }
    }
}
