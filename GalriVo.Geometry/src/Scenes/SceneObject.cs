using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.Parameters;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using GalriVo.Base.Attributes;
using GalriVo.Geometry.Layers;

namespace GalriVo.Geometry.Scenes {

    /// <summary>Represents a basic joint in a tree of GalriVo's services.</summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public abstract class SceneObject
        : Identifiable,
        ISceneObject,
        IGoNearFrameProvider,
        ILayerRefProvider,
        ILayerProvider,
        IGeometryProvider,
        IEquatable<SceneObject> {
        #region Constants

        /// <summary>The modifications raised when an attribute of this scene object changes.</summary>
        private const PropertyModifications AttributesPM = PropertyModifications.Depth7;

        #endregion
        #region Fields

        /// <summary>The parent of this object.</summary>
        private ISceneObject parent;

        /// <summary>The children of this scene object.</summary>
        private ObservableCollection<ISceneObject> children;

        /// <summary>The handle to this object.</summary>
        private IHandleTo handle;

        /// <summary>The layer.</summary>
        private int layer;

        /// <summary>Does this object is visible ( Display overide).</summary>
        private bool? displayIsVisible;

        /// <summary>Does this object is visible.</summary>
        private bool isVisible;

        /// <summary>the ghost state of the scene object.</summary>
        private bool isGhost;

        /// <summary>The attributes of this scene object.</summary>
        private SceneObjectAttributes attributes;

        #endregion
        #region Private properties

        private static readonly object ThreadLock = new object();
        private static object SetParentRawThreadLock = new Object();
        private static object AddChildRawThreadLock = new Object();

        #endregion
        #region Abstract

        /// <summary>Get localized name of type</summary>
        protected abstract string GetLocalizedName();

        #endregion
        #region IGeometryProvider
        /// <summary>Gets the type of the provider.</summary>
        /// <value>The type of the provider.</value>
        public virtual GeometryProviderTypes GeometryTypes
        {
            get { return GeometryProviderTypes.Layer; }
        }
        #endregion
        #region Layer

        /// <summary>Determines whether the layer is set.</summary>
        /// <returns></returns>
        public bool HasLayer()
        {
            // The layer is found among back references rather than in the layer field, so an
            // object can hold a layer number while no Layer object refers to it.
            for (var i = 0; i < BackReferencesCount; ++i)
            {
                var layer = GetBackReference(i).Editable as Layer;
                if (layer != null)
                    return true;
            }
            return false;
        }

        /// <summary>Gets the layer.</summary>
        /// <returns></returns>
        public Layer GetLayer()
        {
            // Returns the first Layer among the back references; if several Layer objects refer to
            // this one, the others are ignored.
            for (var i = 0; i < BackReferencesCount; ++i)
            {
                var layer = GetBackReference(i).Editable as Layer;
                if (layer != null)
                    return layer;
            }
            return null;
        }

        /// <summary>Gets a reference to each layer that holds this object.</summary>
        /// <returns>The layer references, empty when no layer holds this object.</returns>
        public List<LayerReference> GetLayerReferenceList()
        {
            // Same source as GetLayer: the Layer objects among the back references.
            var result = new List<LayerReference>();
            for (var i = 0; i < BackReferencesCount; ++i)
            {
                var layer = GetBackReference(i).Editable as Layer;
                if (layer != null)
                    result.Add(new LayerReference(layer));
            }
            return result;
        }

        #endregion
        #region Parent

        /// <summary>Gets/sets the parent of this scene object.</summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public ISceneObject Parent
        {
            get { return parent; }
            set { SetParent(value, true); }
        }

        /// <summary>Sets a new value of the <see cref="P:SceneObject.Parent" /> property.</summary>
        /// <param name="inValue">The new value.</param>
        /// <param name="inManageUndoRedo">Whether to group the associated changes in an undoable action log.</param>
        public virtual void SetParent(ISceneObject inValue, bool inManageUndoRedo)
        {
            // Order matters: this object is removed from the old parent's children before the
            // field changes and added to the new parent's after, so a child is never listed under
            // two parents. Passing the current parent is expected to do nothing.
            this.SetByReference(parent, inValue, (v) =>
            {
                if (parent != null)
                    parent.RemoveChild(this, inManageUndoRedo);
                parent = v;
                if (parent != null)
                    parent.AddChild(this, inManageUndoRedo);
                // Raised inside the setter action so a redo or undo replaying this action notifies
                // the handle too.
                OnPropertyChanged("Parent", PropertyModifications.Depth2);
            }, "Parent", PropertyModifications.Depth2, inManageUndoRedo);
        }

        /// <summary>Sets a new value of the <see cref="P:SceneObject.Parent" /> property. This does not raise the OnPropertyChanged event,
        /// does not support undo/redo and is thread-safe.</summary>
        /// <param name="inValue">The new value.</param>
        public virtual void SetParentRaw(ISceneObject inValue)
        {
            // One static lock shared by all instances serialises every raw reparenting, including
            // the calls into the old and new parents' child lists.
            lock (SetParentRawThreadLock)
            {
                if (parent != null)
                    parent.RemoveChildRaw(this);
                // Back references are updated before the field changes so the old parent value is
                // still available to remove.
                this.ModifyBackReferencesRaw(parent, inValue, "Parent", PropertyModifications.Depth2);
                parent = inValue;
                if (parent != null)
                    parent.AddChildRaw(this);
            }
        }

        /// <summary>Get's the scene containing this joint's scene object, if it exists.</summary>
        public IScene GetSceneFromParent()
        {
            // A root object has no parent and gets null. The top ancestor is returned only if it
            // is an IScene, otherwise null.
            var parent = this.parent;
            while (parent != null && parent.Parent != null)
            {
                parent = parent.Parent;
            }
            return parent as IScene;
        }

        /// <summary>Gets/sets the parent id of this scene object.
        /// Can return -1 if there is no parent.</summary>
        [DataMember(Name = "PaId")]
        public int ParentId
        {
            get { return parent == null ? -1 : parent.RefId; }
            set
            {
                // Used by data-contract deserialization: the id is resolved to an object, possibly
                // later, and the child link is added with undo recorded. -1 stands for no parent.
                ResolveReference(value, parent, r =>
                {
                    parent = (ISceneObject)r;
                    if (parent != null)
                        parent.AddChild(this, true);
                }, "Parent", PropertyModifications.Depth2);
            }
        }

        #endregion
        #region Handle

        /// <summary>See <see cref="P:SceneJoint.Handle"/>.</summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public IHandleTo Handle
        {
            // Setting the same instance again raises no HandleChanged or property change.
            get { return handle; }
            protected set
            {
                var oldHandleTo = handle;
                if (Object.ReferenceEquals(value, handle))
                    return;
                handle = value;
                OnHandleChanged(oldHandleTo, handle);
            }
        }

        public event HandleChangedEventHandler HandleChanged;

        /// <summary>Called when the handle to this joint has changed.</summary>
        protected virtual void OnHandleChanged(IHandleTo inOldHandeTo, IHandleTo inNewHandeTo)
        {
            // HandleChanged fires before the "Handle" property change; OnPropertyChanged below
            // skips forwarding "Handle" to the handle itself.
            HandleChanged?.Invoke(this, new HandleChangedEventArgs(this, inOldHandeTo, inNewHandeTo));
            OnPropertyChanged("Handle");
        }

        #endregion
        #region Layer

        /// <summary>Gets/sets this scene object layer.</summary>
        [IntegerParameterType(Name = "SceneObject_Layer", ResourceType = typeof(Resources))]
        [DataMember(Name = "L", EmitDefaultValue = false)]
        [DefaultValue(0)]
        public int Layer
        {
            get { return layer; }
            set { SetLayer(value, true); }
        }

        /// <summary>Sets a new value of the <see cref="P:SceneObject.Layer" /> property.</summary>
        /// <param name="inValue">The new value.</param>
        /// <param name="inManageUndoRedo">Whether to group the associated changes in an undoable action log.</param>
        public void SetLayer(int inValue, bool inManageUndoRedo)
        {
            this.SetValue(layer, inValue, (v) =>
            {
                layer = v;
                OnPropertyChanged("Layer", AttributesPM);
            }, "Layer", inManageUndoRedo);
        }

        /// <summary>Sets a new value of the <see cref="P:SceneObject.Layer" /> property. This does not raise the OnPropertyChanged event and does not support undo/redo.</summary>
        /// <param name="inValue">The new value.</param>
        public void SetLayerRaw(int inValue)
        {
            layer = inValue;
        }

        #endregion
        #region IsVisible

        /// <summary>Does this object is visible.</summary>
        /// <value></value>
        public bool Visible
        {
            // The display override, when set, wins over the stored IsVisible; null falls back to
            // IsVisible.
            get
            {
                if (displayIsVisible.HasValue)
                {
                    return displayIsVisible.Value;
                }
                return isVisible;
            }
        }

        /// <summary>Does this object is visible.</summary>
        /// <value></value>
        public bool ReallyVisible
        {
            // Uses each ancestor's Visible, which honours display overrides, but ignores layer
            // visibility, unlike IsReallyVisible.
            get
            {
                var parentInvisible = false;
                var parent = Parent;
                // Stops at the first hidden ancestor; one hidden parent anywhere up the chain
                // hides this object.
                while (!parentInvisible
                    && parent != null)
                {
                    parentInvisible = !parent.Visible;
                    parent = parent.Parent;
                }

                if (parentInvisible)
                    return false;

                return this.Visible;
            }
        }

        /// <summary>Does this object is visible.</summary>
        /// <value></value>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public bool? DisplayIsVisible
        {
            get { return displayIsVisible; }
            set
            {
                // Not part of undo/redo or serialization; only the handle is told, so no document
                // change is recorded.
                var oldValue = displayIsVisible;
                var newValue = value;
                if (oldValue == newValue)
                    return;
                displayIsVisible = value;
                handle?.OnPropertyChanged("DisplayIsVisible", AttributesPM);
            }
        }

        /// <summary>Gets/sets this scene object isVisible.</summary>
        /// <value></value>
        [BooleanParameterType(Name = "SceneObject_IsVisible", ResourceType = typeof(Resources))]
        [DataMember(Name = "V", EmitDefaultValue = true)]
        [DefaultValue(true)]
        public bool IsVisible
        {
            get { return isVisible; }
            set { SetIsVisible(value, true); }
        }

        /// <summary>Sets a new value of the <see cref="P:SceneObject.IsVisible" /> property.</summary>
        /// <param name="inValue">The new value.</param>
        /// <param name="inManageUndoRedo">Whether to group the associated changes in an undoable action log.</param>
        public void SetIsVisible(bool inValue, bool inManageUndoRedo)
        {
            this.SetValue(isVisible, inValue, (v) =>
            {
                isVisible = v;
                OnPropertyChanged("IsVisible", AttributesPM);
            }, "IsVisible", inManageUndoRedo);
        }

        /// <summary>Sets a new value of the <see cref="P:SceneObject.IsVisible" /> property. This does not raise the OnPropertyChanged event and does not support undo/redo.</summary>
        /// <param name="inValue">The new value.</param>
        public void SetIsVisibleRaw(bool inValue)
        {
            isVisible = inValue;
        }

        /// <summary>Does this object is really visible. (parent and layer with visible too)</summary>
        /// <value></value>
        public bool IsReallyVisible
        {
            // Uses stored IsVisible of ancestors, ignoring display overrides, then also requires
            // every Layer referring to this object to be visible.
            get
            {
                var parentInvisible = false;
                var parent = Parent;
                while (!parentInvisible
                    && parent != null)
                {
                    parentInvisible = !parent.IsVisible;
                    parent = parent.Parent;
                }

                if (parentInvisible)
                    return false;

                // Any one hidden Layer back reference is enough to hide the object.
                for (var i = 0; i < BackReferencesCount; ++i)
                {
                    var layer = GetBackReference(i).Editable as Layer;
                    if (layer != null && !layer.IsVisible)
                        return false;
                }

                return this.IsVisible;
            }
        }

        #endregion
        #region IsGhost

        /// <summary>Gets/sets this scene object isGhost.</summary>
        /// <value></value>
        [BooleanParameterType(Name = "SceneObject_IsGhost", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(false)]
        public bool IsGhost
        {
            get { return isGhost; }
            set { SetIsGhost(value, true); }
        }

        /// <summary>Sets a new value of the <see cref="P:SceneObject.IsGhost" /> property.</summary>
        /// <param name="inValue">The new value.</param>
        /// <param name="inManageUndoRedo">Whether to group the associated changes in an undoable action log.</param>
        public void SetIsGhost(bool inValue, bool inManageUndoRedo)
        {
            this.SetValue(isGhost, inValue, (v) =>
            {
                isGhost = v;
                OnPropertyChanged("IsGhost", AttributesPM);
            }, "IsGhost", inManageUndoRedo);
        }

        /// <summary>Sets a new value of the <see cref="P:SceneObject.IsGhost" /> property. This does not raise the OnPropertyChanged event and does not support undo/redo.</summary>
        /// <param name="inValue">The new value.</param>
        public void SetIsGhostRaw(bool inValue)
        {
            isGhost = inValue;
        }

        #endregion
        #region Attributes
        /// <summary>Gets/sets this scene object attributes.</summary>
        /// <value></value>
        [EnumParameterType(Name = "SceneObject_Attributes", ResourceType = typeof(Resources), EnumType = typeof(SceneObjectAttributes))]
        [DataMember(EmitDefaultValue = false)]
        public SceneObjectAttributes Attributes
        {
            get { return attributes; }
            set { SetAttributes(value, true); }
        }

        /// <summary>Sets a new value of the <see cref="P:SceneObject.Attributes" /> property.</summary>
        /// <param name="inValue">The new value.</param>
        /// <param name="inManageUndoRedo">Whether to group the associated changes in an undoable action log.</param>
        public void SetAttributes(SceneObjectAttributes inValue, bool inManageUndoRedo)
        {
            this.SetValue(attributes, inValue, (v) =>
            {
                attributes = v;
                OnPropertyChanged("Attributes", AttributesPM);
            }, "Attributes", inManageUndoRedo);
        }

        /// <summary>Sets a new value of the <see cref="P:SceneObject.Attributes" /> property. This does not raise the OnPropertyChanged event and does not support undo/redo.</summary>
        /// <param name="inValue">The new value.</param>
        public void SetAttributesRaw(SceneObjectAttributes inValue)
        {
            attributes = inValue;
        }
        #endregion

        /// <summary>Get's this object is selectable. (used by the default selectable algorithme)</summary>
        /// <value></value>
        public virtual bool IsSelectable { get { return false; } }

        /// <summary>Raised when the children collection changed.</summary>
        public event NotifyCollectionChangedEventHandler ChildrenCollectionChanged
        {
            add
            {
                // Subscribing creates the children collection if needed so handlers attached
                // before the first child are kept.
                lock (ThreadLock)
                {
                    if (children == null)
                        children = new ObservableCollection<ISceneObject>();
                    children.CollectionChanged += value;
                }
            }
            remove
            {
                lock (ThreadLock)
                {
                    if (children != null)
                        children.CollectionChanged -= value;
                }
            }
        }

        /// <summary>the geometry frame in the parent space.</summary>
        public virtual Frame PositioningFrame { get { return Frame.OXYZ; } }

        /// <summary>the display geometry frame in the parent space.</summary>
        public virtual Frame DisplayPositioningFrame {  get { return Frame.OXYZ; } }

        /// <summary>The geometry frame in the absolute space</summary>
        public virtual Frame AbsolutePositioningFrame
        {
            // Composes frames from the nearest parent up to the root: each ancestor's frame maps
            // the accumulated frame into its own parent space. With no parent the local frame is
            // returned as is.
            get
            {
                var frame = this.PositioningFrame;
                ISceneObject parent = this;
                while (parent != null)
                {
                    parent = parent.Parent;
                    if (parent == null)
                        break;
                    frame = parent.PositioningFrame.ToAbsolute(frame);
                }
                return frame;
            }
        }

        /// <summary>The geometry frame in the absolute space</summary>
        public virtual Frame AbsoluteDisplayPositioningFrame
        {
            // Same composition as AbsolutePositioningFrame but with display frames at every level.
            get
            {
                var frame = this.DisplayPositioningFrame;
                ISceneObject parent = this;
                while (parent != null)
                {
                    parent = parent.Parent;
                    if (parent == null)
                        break;
                    frame = parent.DisplayPositioningFrame.ToAbsolute(frame);
                }
                return frame;
            }
        }
        #region Public methods

        /// <summary>
        /// Initializes a new instance of the <see cref="SceneObject"/> class.
        /// </summary>
        protected SceneObject()
        {
            // Defaults must match the DataMember defaults: visible true, layer 0, not ghost, no
            // attributes; EmitDefaultValue relies on them.
            this.parent = null;
            this.children = null;

            this.handle = null;
            this.layer = 0;
            this.displayIsVisible = default(bool?);
            this.isVisible = true;
            isGhost = false;
            attributes = SceneObjectAttributes.None;
        }

        /// <summary>Initializes a new instance of the <see cref="SceneObject"/> class.</summary>
        /// <param name="inIdentifier">Identifier of this scene object.</param>
        protected internal SceneObject(Guid inIdentifier)
            : base(inIdentifier)
        {
            this.parent = null;
            this.children = null;

            this.handle = null;
            this.layer = 0;
            this.displayIsVisible = default(bool?);
            this.isVisible = true;
            isGhost = false;
            attributes = SceneObjectAttributes.None;
        }

        /// <summary>Builds an instance of SceneObject from the specified reader.</summary>
        /// <param name="inReader"></param>
        protected SceneObject(IReader inReader)
            : base(inReader)
        {
            // The parent may be resolved after construction; the callback then adds this object
            // through the raw path, which raises no events and records no undo while the object is
            // still being built.
            inReader.ReadByReference<ISceneObject>("Parent", this, r =>
            {
                parent = r;
                if (parent != null)
                    parent.AddChildRaw(this);
            }, PropertyModifications.Depth2);
            this.handle = null;
            this.layer = inReader.ReadInt("Layer");
            this.displayIsVisible = default(bool?);
            this.isVisible = inReader.ReadBool("IsVisible");
            isGhost = inReader.ReadBool("IsGhost");

            // Same version rule as ReadRaw: before 1.0.6 the "Attributes" entry is absent and must
            // not be read.
            if (inReader.FileVersion.IsBefore(1, 0, 6))
            {
                attributes = SceneObjectAttributes.None;
            }
            else
            {
                attributes = (SceneObjectAttributes)inReader.ReadEnumAsInt("Attributes");
            }
        }

        /// <summary>Builds an instance of SceneObject that is a copy of the specified SceneObject.</summary>
        /// <param name="inSceneObject">SceneObject to copy.</param>
        /// <param name="inInfos">infos given when copying.</param>
        protected SceneObject(SceneObject inSceneObject, CopyingInfos inInfos)
            : base(inSceneObject, inInfos)
        {
            // With copying infos the parent is mapped to its copy when one exists; without infos
            // the copy keeps the original parent.
            this.parent = inSceneObject.parent != null && inInfos != null ?  inInfos.TryGetCopy(inSceneObject.parent) : inSceneObject.parent;
            if (parent != null)
                parent.AddChildRaw(this);
            // The copy starts with no children; children copied along with it add themselves when
            // their parent is mapped to this copy.
            this.children = null;
            
            this.handle = null;
            this.layer = inSceneObject.layer;
            this.displayIsVisible = default(bool?);
            this.isVisible = inSceneObject.isVisible;
            isGhost = inSceneObject.isGhost;
            attributes = inSceneObject.attributes;
        }

        /// <summary>Builds an instance of SceneObject that is an occurrence of the specified SceneObject.</summary>
        /// <param name="inSceneObject">SceneObject to copy.</param>
        protected SceneObject(SceneObject inSceneObject, OccurrencingInfos inInfos)
            : base(inSceneObject, inInfos)
        {
            // An occurrence starts detached with no children and is never a ghost, while layer,
            // visibility and attributes are kept.
            this.parent = null;
            this.children = null;
            
            this.handle = null;
            this.layer = inSceneObject.layer;
            this.displayIsVisible = default(bool?);
            this.isVisible = inSceneObject.isVisible;
            isGhost = false;
            attributes = inSceneObject.attributes;
        }

        /// <summary>Imports the specified macro action.</summary>
        /// <param name="inDocument">The document in which this scene object is being imported.</param>
        /// <param name="inMacroAction">The macro action to import.</param>
        protected SceneObject(IDocument inDocument, ISceneObjectMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
            // If the parent identifier is not found, parent stays null and the object is left
            // detached.
            inDocument.TryGetByIdentifier(inMacroAction.ParentIdentifier, out parent);
            if (parent != null)
                parent.AddChildRaw(this);
            children = null;

            this.handle = null;
            this.layer = inMacroAction.Layer;
            this.displayIsVisible = default(bool?);
            this.isVisible = inMacroAction.IsVisible;
            isGhost = inMacroAction.IsGhost;
            attributes = inMacroAction.Attributes;
        }

        /// <summary>Determines whether the specified <see cref="System.Object" />, is equal to this instance.</summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj) { return Equals(obj as SceneObject); }

        /// <summary>Creates an instance of implementations derived from <see cref="T:GalriVo.Base.Editables.IReferenceableIdentifier"></see>
        /// which identifies this instance.</summary>
        public override IReferenceableIdentifier CreateIdentifier()
        {
            return new SceneObjectIdentifier(this);
        }

        /// <summary>Frees all references to other objects.</summary>
        /// <param name="inManageUndoRedo"></param>
        public override void Unreference(bool inManageUndoRedo)
        {
            // The parent is cleared first so this object leaves its parent's children before the
            // base frees the rest.
            SetParent(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        #endregion

        #region SceneObject implementation

        public string LocalizedName { get { return GetLocalizedName(); } }

        protected override Assembly GetResourceAssembly()
        {
            return typeof(SceneObject).GetTypeInfo().Assembly;
        }

        /// <summary>Generates default selection for this scene object.</summary>
        public virtual ISelection3D GenerateDefaultSelection()
        {
            return new SceneObjectSelection3D(this, new SceneObjectReference(this));
        }

        /// <summary>Get's a list made of this object and its ancestors corresponding to the specified filter, sorted from root to terminal descendant.</summary>
        public IList<TSceneObject> GetOrderedSelectables<TSceneObject>(bool inFromDeepest) where TSceneObject : class, ISceneObject
        {
            // Only this object and its ancestors that are selectable and of type TSceneObject are
            // collected, deepest first; the final Reverse gives root first when inFromDeepest is
            // false.
            var result = new List<TSceneObject>(6);
            if (IsSelectable)
            {
                var sceneObject = this as TSceneObject;
                if (sceneObject != null)
                    result.Add(sceneObject);
            }
            ISceneObject parent = this;
            while (parent != null)
            {
                parent = parent.Parent;
                if (parent == null)
                    break;

                if (parent.IsSelectable)
                {
                    var sceneObject = parent as TSceneObject;
                    if (sceneObject != null)
                        result.Add(sceneObject);
                }
            }

            // The list is built deepest first, so it is reversed only to get root-first order.
            if (inFromDeepest == false)
                result.Reverse();
            return result;
        }

        /// <summary>Get's a list of assemblies made of this object and its ancestors, sorted from root to terminal descendant.</summary>
        public IList<IAssembly> GetOrderedAssemblySelectables(bool inFromDeepest)
        {
            var result = new List<IAssembly>(6);
            if (IsSelectable)
            {
                var sceneObject = this as IAssembly;
                // This object is left out when its parent is an assembly holding a single
                // assembly, so such a nesting is not offered twice.
                if (sceneObject != null && !(sceneObject.Parent is IAssembly assembly && assembly.AssembliesCount == 1))
                    result.Add(sceneObject);
            }
            var parent = (ISceneObject)this;
            while (parent != null)
            {
                parent = parent.Parent;
                if (parent == null)
                    break;

                if (parent.IsSelectable)
                {
                    var assembly = parent as IAssembly;
                    if (assembly != null)
                    {
                        // An ancestor assembly with several sub-assemblies is always added.
                        if (assembly.AssembliesCount > 1)
                        {
                            result.Add(assembly);
                        }
                        else
                        {
                            var parentAssembly = assembly.Parent as IAssembly;
                            // A single-assembly ancestor is skipped when something was already
                            // collected and its own parent is also a single-assembly assembly,
                            // collapsing chains of one-item assemblies to one entry.
                            if (result.Count <= 0 || parentAssembly == null || parentAssembly.AssembliesCount != 1)
                                result.Add(assembly);
                        }
                    }
                }
            }

            if (inFromDeepest == false)
                result.Reverse();
            return result;
        }

        /// <summary>Get the scene objects children count.</summary>
        public int ChildrenCount { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return children == null ? 0 : children.Count; } }

        /// <summary>Get scene objects children.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISceneObject GetChild(int inIndix) { return children[inIndix]; }

        /// <summary>Add a child in the scene scene object.</summary>
        public void AddChild(ISceneObject inSceneObject, bool inManageUndoRedo)
        {
            if (children == null)
                children = new ObservableCollection<ISceneObject>();
            // Always appends at the end; the same child can be added twice since nothing checks
            // for duplicates.
            this.Insert(children, children.Count, inSceneObject, (l, m) => { OnPropertyChanged("ChildrenCount"); }, "children", inManageUndoRedo);
        }

        /// <summary>Add a child in the scene scene object. Thread safe and undo/redo not supported</summary>
        public void AddChildRaw(ISceneObject inSceneObject)
        {
            // This lock is static, shared by all instances, and separate from the lock in
            // SetParentRaw.
            lock (AddChildRawThreadLock)
            {
                if (children == null)
                    children = new ObservableCollection<ISceneObject>();
                children.Insert(children.Count, inSceneObject);
            }
        }

        /// <summary>Remove a child in the scene scene object.</summary>
        public bool RemoveChild(ISceneObject inSceneObject, bool inManageUndoRedo)
        {
            if (children == null)
                return false;
            int index = -1;
            // Searches from the end and removes only the last matching entry; returns false when
            // the child is absent or no list exists.
            for (int i = children.Count - 1; i >= 0; --i)
            {
                if (children[i] == inSceneObject)
                {
                    index = i;
                    break;
                }
            }
            if (index == -1)
                return false;
            this.RemoveAt(children, index, (l, m) => { OnPropertyChanged("ChildrenCount"); }, "children", inManageUndoRedo);
            return true;
        }

        /// <summary>Remove a child in the scene scene object. Undo/redo not supported</summary>
        public bool RemoveChildRaw(ISceneObject inSceneObject)
        {
            lock (AddChildRawThreadLock)
            {
                if (children == null)
                    return false;
                int index = -1;
                for (int i = children.Count - 1; i >= 0; --i)
                {
                    if (children[i] == inSceneObject)
                    {
                        index = i;
                        break;
                    }
                }
                if (index == -1)
                    return false;
                children.RemoveAt(index);
                return true;
            }
        }

        #region Handle life cycle

        /// <summary>Register this scene object against specified scene if needed.</summary>
        /// <param name="inScene"></param>
        /// <returns></returns>
        public virtual bool Register(IScene inScene, HandleContext inContext)
        {
            // Returns false when a handle already exists, so registering twice does not create a
            // second handle.
            if (this.handle != null)
                return false;

            var factory = ApplicationContext.Current.FindFactory<IHandleToFactory>();
            if (factory == null)
                return false;
            var handle = factory.CreateHandleToInstance(inScene, this);
            if (handle == null)
                return false;
            // The scene is registered first so it has its own handle before this object's handle
            // is generated.
            if (inScene != null && inScene.Handle == null)
                inScene.Register(inScene, inContext);
            // In deferred mode generation is queued on the context; the handle is still assigned
            // now, before it is generated.
            if (inContext != null && inContext.Defered)
            {
                inContext.ToGenerate(handle);
            }
            else
            {
                handle.Generate(inContext);
            }
            this.Handle = handle;
            RegisterParametersEvent();
            return true;
        }

        /// <summary>Unregister this scene object against the specified scene.</summary>
        /// <param name="inScene"></param>
        /// <returns></returns>
        public virtual bool Unregister(IScene inScene)
        {
            if (this.handle == null)
                return false;
            // Parameter events are detached and the handle cleared before Destroy, so nothing is
            // forwarded to a handle being destroyed.
            UnregisterParametersEvent();
            var handle = this.handle;
            this.Handle = null;
            handle.Destroy();
            return true;
        }
        
        #endregion

        #endregion

        #region ITitleProvider / IDescriptionProvider

        /// <summary>Gets the title.</summary>
        /// <returns></returns>
        public override string GetTitle()
        {
            return GetTreeText();
        }

        /// <summary>Gets the description.</summary>
        /// <returns></returns>
        public override string GetDescription()
        {
            return GetTreeText();
        }

        /// <summary>Returns this object's text representation, like the title or the description.</summary>
        public override string GetTreeText()
        {
            // An empty or null user name falls back to the localized type name.
            if (string.IsNullOrEmpty(userName))
                return GetLocalizedName();
            return userName;
        }

        #endregion

        #region ISimilar

        /// <summary>Returns a value indicating whether the implementations derived from <see cref="T:GalriVo.Base.Editables.ISimilar"></see>
        /// in <paramref name="inOther" /> has similar properties as this instance.</summary>
        /// <param name="inOther">The IScene object structure to compare.</param>
        /// <returns></returns>
        public override bool IsSimilar(object inOther)
        {
            // Similarity leaves out the parent, unlike Equals, so objects in different places can
            // still be similar.
            var other = inOther as SceneObject;
            if (other == null)
                return false;

            if (layer != other.layer)
                return false;

            if (isVisible != other.isVisible)
                return false;

            if (isGhost != other.isGhost)
                return false;

            if (attributes != other.attributes)
                return false;

            return base.IsSimilar(other);
        }

        #endregion

        #region IEqualisable

        /// <summary>Compares this scene object with the specified one.</summary>
        /// <param name="other">The scene object to be compared to.</param>
        /// <returns></returns>
        public bool Equals(SceneObject other)
        {
            if (other == null)
                return false;

            // Parents are compared by reference.
            if (parent != other.parent)
                return false;

            if (layer != other.layer)
                return false;

            if (isVisible != other.isVisible)
                return false;

            if (isGhost != other.isGhost)
                return false;

            if (attributes != other.attributes)
                return false;

            return base.Equals(other);
        }

        /// <summary>Modifies this instance by copying properties from the specified instance.</summary>
        /// <param name="inOther">No description provided.</param>
        public override bool Equalise(object inOther)
        {
            var other = inOther as SceneObject;
            if (other == null)
                return false;

            var edited = false;
            if (parent != other.parent)
            {
                // Goes through the public setters, so every change is recorded for undo and raises
                // notifications.
                Parent = other.parent;
                edited = true;
            }
            if (layer != other.layer)
            {
                Layer = other.layer;
                edited = true;
            }
            if (isVisible != other.isVisible)
            {
                IsVisible = other.isVisible;
                edited = true;
            }
            if (isGhost != other.isGhost)
            {
                IsGhost = other.isGhost;
                edited = true;
            }
            if (attributes != other.attributes)
            {
                this.Attributes = other.attributes;
                edited = true;
            }

            // Non-short-circuit | so the base copy always runs even when this level already
            // changed something.
            return edited | base.Equalise(inOther);
        }

        #endregion

        #region IReplaceable

        /// <summary>Replaces the current object with the one specified, in this object and in all its dependencies.</summary>
        /// <param name="inOther">The object replacing this one.</param>
        /// <param name="inInfos">the replacing infos.</param>
        /// <returns></returns>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            var other = inOther as SceneObject;
            if (other == null)
                return false;

            return base.Replace(other, inInfos);
        }

        /// <summary>Replaces the specified object with another one, in this object and in all its dependencies.</summary>
        /// <param name="inOld">The object to replace.</param>
        /// <param name="inNew">The object replacing the specified one.</param>
        /// <param name="inInfos">the replacing infos.</param>
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // Goes through SetParent so that the old parent loses this child and the new one gains
            // it, with undo following the flag in inInfos.
            var replaceParent = inInfos.Replace(this, parent, inOld, inNew, (v, b) => SetParent(v, b));
            return replaceParent | base.ReplaceReference(inOld, inNew, inInfos);
        }

        #endregion

        #region IModifiable

        /// <summary>Raises the change of a property that carries no modification flag.</summary>
        /// <param name="inPropertyName">Name of the property.</param>
        protected void OnPropertyChanged(string inPropertyName)
        {
            OnPropertyChanged(inPropertyName, PropertyModifications.None);
        }

        /// <summary>Do the job for OnPropertyChanged.</summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inModifications">The modifications.</param>
        protected override void OnPropertyChanged(string inPropertyName, PropertyModifications inModifications)
        {
            base.OnPropertyChanged(inPropertyName, inModifications);

            // "Handle" is not forwarded so the new handle is not told about its own assignment.
            var handle = this.Handle;
            if (handle != null && !string.Equals(inPropertyName, "Handle", StringComparison.Ordinal))
                handle.OnPropertyChanged(inPropertyName, inModifications);
        }

        /// <summary>Called by any referenceable when a property was just changed.
        /// Do the update of dependencies.</summary>
        /// <param name="inModifications">the type of modifications.</param>
        /// <param name="inDeepPropertyChange">modification propagate.</param>
        public override void OnReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications)
        {
            base.OnReferenceableChanged(inDeepPropertyChange, inModifications);
            this.Handle?.OnReferenceableChanged(inDeepPropertyChange, inModifications);
        }

        /// <summary>Called when the value of a parameter changed.</summary>
        protected override void OnParameterValueChanged(IParameter inSender, ParameterValueChangedEventArgs inE)
        {
            base.OnParameterValueChanged(inSender, inE);
            Handle?.OnParameterValueChanged(inSender, inE);
        }

        /// <summary>Called by specified back reference when a referenceable changed it's properties./// .</summary>
        /// <param name="inModifications">Referenceable's changes type.</param>
        /// <param name="inDeepPropertyChange">deep property change.</param>
        /// <param name="inBackReference">The back reference to propagate to parents.</param>
        public override PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference)
        {
            // A Depth1 change coming back through the "Parent" back reference stops at Depth1 here
            // instead of spreading further up through the base handling.
            if (inModifications.Contains(PropertyModifications.Depth1) && inBackReference.IsProperty("Parent"))
                return PropertyModifications.Depth1;
            return base.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
        }

        #endregion
        #region IWarningsProvider

        /// <summary>
        /// Only the FromCorruptedFile flag produces a warning here.
        /// </summary>
        public virtual bool HaveWarnings { get { return this.Attributes.Contains(SceneObjectAttributes.FromCorruptedFile); } }

        public virtual string GetWarningsDescription()
        {
            if (this.Attributes.Contains(SceneObjectAttributes.FromCorruptedFile))
                return Resources.SceneObject_Warning_FromCorruptedFile;
            return string.Empty;
        }

        #endregion
        #region IGoNearFrameProvider

        public virtual Frame GetGoNearFrame(out Range3D outSize)
        {
            var frame = this.AbsoluteDisplayPositioningFrame;
            // No size is known at this level, so an empty range is returned with the absolute
            // display frame.
            outSize = Range3D.Empty;
            return frame;
        }

        #endregion

        #region ISerializable interaction

        [Preserve]
        private static IEnumerable<System.Type> GetKnownType()
        {
            // Data-contract known types come from every type listed by the application's known
            // object factory.
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override System.Type[] GetKnownTypes()
        {
            return new[] { typeof(SceneObject) };
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            var memorySize = base.WriteRaw(inWriter);
            memorySize += inWriter.WriteByReference("Parent", parent);
            memorySize += inWriter.WriteInt("Layer", layer);
            memorySize += inWriter.WriteBool("IsVisible", isVisible);
            memorySize += inWriter.WriteBool("IsGhost", isGhost);
            memorySize += inWriter.WriteEnumAsInt<SceneObjectAttributes>("Attributes", (int)attributes);
            return memorySize;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // Unlike the reader constructor, this path registers the child through AddChild
            // without undo, so the ChildrenCount change notification is raised; the parent may be
            // resolved later, when the callback runs.
            inReader.ReadByReference<ISceneObject>("Parent", this, r =>
            {
                parent = r;
                if (parent != null)
                    parent.AddChild(this, false);
            }, PropertyModifications.Depth2);
            this.layer = inReader.ReadInt("Layer");
            this.isVisible = inReader.ReadBool("IsVisible");
            isGhost = inReader.ReadBool("IsGhost");
            // Files older than 1.0.6 carry no "Attributes" entry, so nothing is read and the flags
            // default to None; reading the key anyway would be out of step with the stream.
            if (inReader.FileVersion.IsBefore(1, 0, 6))
            {
                attributes = SceneObjectAttributes.None;
            }
            else
            {
                attributes = (SceneObjectAttributes)inReader.ReadEnumAsInt("Attributes");
            }
            // Files older than 1.0.20 never stored NotVisibleInAR, so every object flagged
            // RepresentsFloor is given it on load; newer files keep whatever was written.
            if (inReader.FileVersion.IsBefore(1, 0, 20) && attributes.Contains(SceneObjectAttributes.RepresentsFloor))
            {
                attributes |= SceneObjectAttributes.NotVisibleInAR;
            }
        }

        #endregion

    }

    public static class SceneObjectAttributesExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this SceneObjectAttributes inSceneObjectAttributes, SceneObjectAttributes inToCheck)
        {
            // True only when every bit of inToCheck is set; a combined mask with one bit missing
            // gives false, and checking None always gives true.
            return ((inSceneObjectAttributes & inToCheck) == inToCheck);
        }
    }
}
