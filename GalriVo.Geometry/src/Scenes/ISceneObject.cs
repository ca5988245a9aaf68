using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.UI;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace GalriVo.Geometry.Scenes
{
    /// <summary>
    /// Defines the interface for a scene object.
    /// </summary>
    public interface ISceneObject :
        // core
        IIdentifiable,
        // derived
        IPositioningFrameProvider,
        IGoNearFrameProvider,
        ILayerRefProvider,
        ILayerProvider
    {
        /// <summary>
        /// Gets the localized name of this item.
        /// </summary>
        string LocalizedName { get; }

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        ISceneObject Parent { get; set; }

        /// <summary>
        /// Changes the <see cref="Parent"/> to the given value.
        /// </summary>
        /// <param name="inValue">The scene object.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void SetParent(ISceneObject inValue, bool inManageUndoRedo);

        /// <summary>
        /// Changes the <see cref="Parent"/> to the given value, raw (nothing here, consider using ModifyWithoutUndo() to add more controls).
        /// </summary>
        /// <param name="inValue">The scene object.</param>
        void SetParentRaw(ISceneObject inValue);

        /// <summary>
        /// Gets the <see cref="IScene"/> from the <see cref="Parent"/>, if possible.
        /// </summary>
        IScene GetSceneFromParent();
        
        /// <summary>
        /// Gets the number of children.
        /// </summary>
        int ChildrenCount { get; }

        /// <summary>
        /// Gets the child at the specified index.
        /// </summary>
        /// <param name="inIndix">The index.</param>
        ISceneObject GetChild(int inIndix);

        /// <summary>
        /// Adds a child to the item.
        /// </summary>
        /// <param name="inSceneObject">The scene object.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void AddChild(ISceneObject inSceneObject, bool inManageUndoRedo);

        /// <summary>
        /// Adds a child to the item, raw (nothing here, consider using ModifyWithoutUndo() to add more controls).
        /// </summary>
        /// <param name="inSceneObject">The scene object.</param>
        void AddChildRaw(ISceneObject inSceneObject);

        /// <summary>
        /// Removes the child.
        /// </summary>
        /// <param name="inSceneObject">The scene object.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemoveChild(ISceneObject inSceneObject, bool inManageUndoRedo);

        /// <summary>
        /// Removes the child, raw (nothing here, consider using ModifyWithoutUndo() to add more controls).
        /// </summary>
        /// <param name="inSceneObject">The scene object.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemoveChildRaw(ISceneObject inSceneObject);

        /// <summary>
        /// Asks to register the item in a handle.
        /// </summary>
        /// <param name="inScene">The scene.</param>
        /// <param name="inContext">The handle context.</param>
        bool Register(IScene inScene, HandleContext inContext);

        /// <summary>
        /// Unregister the item in its handle.
        /// </summary>
        /// <param name="inScene">The scene.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool Unregister(IScene inScene);

        /// <summary>
        /// Gets the <see cref="IHandleTo"/> of the object, if registerd.
        /// </summary>
        IHandleTo Handle { get; }

        /// <summary>
        /// Gets or sets the layer of the object.
        /// </summary>
        new int Layer { get; set; }

        /// <summary>
        /// Changes the <see cref="Layer"/> to the given value.
        /// </summary>
        /// <param name="inValue">The layer.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void SetLayer(int inValue, bool inManageUndoRedo);

        /// <summary>
        /// Changes the <see cref="Layer"/> to the given value, raw (nothing here, consider using ModifyWithoutUndo() to add more controls).
        /// </summary>
        /// <param name="inValue">The layer.</param>
        void SetLayerRaw(int inValue);
        
        /// <summary>
        /// Gets true if visible, false otherwise.
        /// </summary>
        bool Visible { get; }

        /// <summary>
        /// Gets true if really visible, that is <see cref="IsVisible"/> AND <see cref="Visible"/>, false otherwise.
        /// </summary>
        bool ReallyVisible { get; }

        /// <summary>
        /// Gets or sets is the object should be displayed in 3D scene. <see cref="SceneObjectAttributes.NotVisibleInAR"/> will also be applied.
        /// </summary>
        bool? DisplayIsVisible { get; set; }

        /// <summary>
        /// Gets or sets is the object should not be displayed in the scene.
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// Gets is the object is really visible in an asset for example (parent taken into account), which is <see cref="IsVisible"/> AND <see cref="Visible"/>.
        /// </summary>
        bool IsReallyVisible { get; }

        /// <summary>
        /// Changes the <see cref="IsVisible"/> to the given value.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void SetIsVisible(bool inValue, bool inManageUndoRedo);

        /// <summary>
        /// Changes the <see cref="IsVisible"/> to the given value, raw (nothing here, consider using ModifyWithoutUndo() to add more controls).
        /// </summary>
        /// <param name="inValue">The value.</param>
        void SetIsVisibleRaw(bool inValue);

        /// <summary>
        /// Gets or sets is ghost object.
        /// In a scene, a ghost is displayed with a transparent color and is not selectable.
        /// </summary>
        bool IsGhost { get; set; }

        /// <summary>
        /// Changes the <see cref="IsGhost"/> to the given value.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void SetIsGhost(bool inValue, bool inManageUndoRedo);

        /// <summary>
        /// Changes the <see cref="IsGhost"/> to the given value, raw (nothing here, consider using ModifyWithoutUndo() to add more controls).
        /// </summary>
        /// <param name="inValue">The value.</param>
        void SetIsGhostRaw(bool inValue);
        
        /// <summary>
        /// Gets or sets the attributes of the object.
        /// </summary>
        SceneObjectAttributes Attributes { get; set; }

        /// <summary>
        /// Changes the <see cref="Attributes"/> to the given value.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void SetAttributes(SceneObjectAttributes inValue, bool inManageUndoRedo);

        /// <summary>
        /// Changes the <see cref="Attributes"/> to the given value, raw (nothing here, consider using ModifyWithoutUndo() to add more controls).
        /// </summary>
        /// <param name="inValue">The value.</param>
        void SetAttributesRaw(SceneObjectAttributes inValue);

        /// <summary>
        /// Gets true if the objet is selectable.
        /// </summary>
        bool IsSelectable { get; }
        
        /// <summary>
        /// Gets all the selectables.
        /// </summary>
        /// <typeparam name="TSceneObject">The desired selectable's type.</typeparam>
        /// <param name="inFromDeepest">True if ordered from deepest, false otherwise.</param>
        IList<TSceneObject> GetOrderedSelectables<TSceneObject>(bool inFromDeepest) where TSceneObject : class, ISceneObject;

        /// <summary>
        /// Gets all the <see cref="IAssembly"/> selectables.
        /// </summary>
        /// <param name="inFromDeepest">True if ordered from deepest, false otherwise.</param>
        IList<IAssembly> GetOrderedAssemblySelectables(bool inFromDeepest);

        /// <summary>
        /// Called when a child collection is changed.
        /// </summary>
        event NotifyCollectionChangedEventHandler ChildrenCollectionChanged;

        /// <summary>
        /// Event invoked when the <see cref="IHandleTo"/> changes.
        /// </summary>
        event HandleChangedEventHandler HandleChanged;

        /// <summary>
        /// Generates the default <see cref="ISelection3D"/> for this object.
        /// </summary>
        ISelection3D GenerateDefaultSelection();
    }
}
