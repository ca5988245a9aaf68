/*
 * Holds an ordered, observable list of AR mesh shapes as a scene assembly and keeps that list tied
 * into the editing framework. Each path that changes the list comes in two forms. The undo-aware
 * form goes through base helpers such as SetByReferences, InsertByReference and
 * RemoveAtByReference, which update back references and raise ArMeshListPM change notifications.
 * The Raw form only fixes back references and assigns the field. AddArMesh and RemoveArMesh also
 * group the list change with scene registration in one undo list action. Copying, occurrencing,
 * serialization, equality and reference replacement all work on the same arMeshList field, where
 * most members treat null as an empty list.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.Types;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Threading;
using GalriVo.Base.UndoRedo;
using System.Linq;
using System;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Shapes;
using GalriVo.Base.Extensions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Actions;
using System.Runtime.Serialization;
using GalriVo.Base.Documents;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Parameters;
using GalriVo.Base.Maths;
using GalriVo.Base.Context;
using GalriVo.Geometry.Actions;
using GalriVo.Geometry.Representations;
using GalriVo.Geometry.Handles;

namespace GalriVo.Geometry.ArFeatures
{
    /// <summary>
    /// Assembly of <see cref="BaseContainer"/> objects, which is also a <see cref="IAssembly"/>.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class ArMeshes : BaseAssembly, IArMeshes, IEquatable<ArMeshes>
    {
        /// <summary>
        /// <see cref="PropertyModifications"/> of the <see cref="ArMeshList"/> property.
        /// </summary>
        private const PropertyModifications ArMeshListPM = PropertyModifications.RequireRepresentationRecomputation;

        /// <summary>
        /// Backing list of child meshes. It stays null until it is assigned, copied, read or lazily
        /// created by an add, and readers such as ShapesCount and IsSelectable treat null as an
        /// empty list.
        /// </summary>
        private ObservableCollection<IArMesh> arMeshList;

        /// <summary>
        /// Shared by GetLocalizedName, so the instance name and the class name come from the same
        /// resource entry.
        /// </summary>
        public static string LocalizedClassName { get { return Properties.Resources.ArMeshes_ArMeshes; } }

        protected override string GetLocalizedName()
        {
            return ArMeshes.LocalizedClassName;
        }

        protected override string GetImageResourceName()
        {
            return @"GalriVo.Geometry.Images.armeshes";
        }

        protected override Assembly GetResourceAssembly()
        {
            // Uses the assembly of the runtime type, so a subclass in another assembly looks up
            // the image name there.
            return this.GetType().GetTypeInfo().Assembly;
        }

        /// <summary>
        /// Left out of the data contract because the list travels as ArMeshListIds; the setter goes
        /// through the undo-aware path.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public ObservableCollection<IArMesh> ArMeshList
        {
            get { return this.arMeshList; }
            set { this.SetArMeshList(value, true); }
        }

        #region IArMeshesDesignOperator
        /// <summary>
        /// Swaps the whole list by reference. The callback assigns the field and raises the change
        /// with ArMeshListPM, so representation recomputation is requested whether the change is
        /// applied directly or replayed by undo/redo.
        /// </summary>
        public void SetArMeshList(ObservableCollection<IArMesh> inValue, bool inManageUndoRedo)
        {
            this.SetByReferences(this.arMeshList, inValue, list => { this.arMeshList = list; OnPropertyChanged(nameof(this.ArMeshList), ArMeshListPM); },
                nameof(this.ArMeshList), ArMeshListPM, inManageUndoRedo);
        }

        /// <summary>
        /// Raw swap: moves the back references from the old list to the new one, then assigns the
        /// field, with no change notification and no undo entry.
        /// </summary>
        public void SetArMeshListRaw(ObservableCollection<IArMesh> inValue)
        {
            this.ModifyBackReferencesRaw(this.arMeshList, inValue, nameof(this.ArMeshList), ArMeshListPM);
            this.arMeshList = inValue;
        }
        #endregion
        /// <summary>
        /// Serialized form of the list as reference ids. It is resolved back into objects through
        /// ResolveReferences when the referenced objects become available.
        /// </summary>
        [DataMember]
        public int[] ArMeshListIds
        {
            get
            {
                // A null list serializes as null rather than as an empty array, so the two cases
                // stay distinct after a round trip.
                if (this.arMeshList == null) { return null; }
                else { return this.arMeshList.ToRefIds(); }
            }
            set
            {
                // A null array leaves the current list as it is. Otherwise a new collection is
                // built from the array length, and the callback puts each resolved object at its
                // index i.
                if (value != null)
                {
                    this.arMeshList = value.Length.NewObservableCollection<IArMesh>();
                    base.ResolveReferences(value, this.arMeshList, (i, r) => this.arMeshList[i] = (IArMesh)r, nameof(this.ArMeshList), ArMeshListPM);
                }
            }
        }

        #region Mesh operator
        /// <summary>
        /// Replaces one slot by reference under undo/redo. The index must be within the current
        /// list, and the old value at that slot is what undo restores.
        /// </summary>
        public void SetArMesh(int inIndix, IArMesh inArMesh, bool inManageUndoRedo)
        {
            this.SetByReference(this.arMeshList[inIndix], inArMesh, v => { this.arMeshList[inIndix] = v; OnPropertyChanged(nameof(this.ArMeshList), ArMeshListPM); },
                nameof(this.ArMeshList), ArMeshListPM, inManageUndoRedo);
        }

        /// <summary>
        /// Raw slot replacement: moves the back reference from the old item to the new one, then
        /// writes the slot, with no notification.
        /// </summary>
        public void SetArMeshRaw(int inIndix, IArMesh inArMesh)
        {
            this.ModifyBackReferencesRaw(this.arMeshList[inIndix], inArMesh, nameof(this.ArMeshList), ArMeshListPM);
            this.arMeshList[inIndix] = inArMesh;
        }

        /// <summary>
        /// Same as SetArMeshRaw but also makes this assembly the new mesh's parent. The mesh must
        /// not be null, because SetParentRaw is called on it.
        /// </summary>
        public void SetArMeshAndParentRaw(int inIndix, IArMesh inArMesh)
        {
            this.SetArMeshRaw(inIndix, inArMesh);
            inArMesh.SetParentRaw(this);
        }
        #endregion

        /// <summary>
        /// Write lock held by AddArMesh for its whole body. Its finally block releases it even if
        /// registration or undo recording throws.
        /// </summary>
        private readonly ReaderWriterLockSlim cacheLock = new ReaderWriterLockSlim();

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ArMeshes()
        {
            // Starts with no list; the first AddShape, AddShapeRaw or AddArMesh creates it.
            this.arMeshList = null;
        }

        /// <summary>
        /// Constructor by deserialization.
        /// </summary>
        /// <param name="inReader">Reader used for deserialization.</param>
        protected ArMeshes(IReader inReader)
            : base(inReader)
        {
            // The first callback builds the collection from the read items, or leaves null when
            // none were stored. The second fills slot i once a deferred reference is resolved.
            inReader.ReadByReferences<IArMesh>(nameof(ArMeshList), this,
                l => { this.arMeshList = l != null ? new ObservableCollection<IArMesh>(l) : null; }, (i, r) => this.arMeshList[i] = r, ArMeshListPM);
        }

        /// <summary>
        /// Dirty copy constructor, in fact it´s only a clone
        /// </summary>
        /// <param name="inAssembly">baseAssembly to copy.</param>
        public ArMeshes(ArMeshes inAssembly)
            : this(inAssembly, (CopyingInfos)null)
        { }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inArMeshes">ArMeshes to copy.</param>
        /// <param name="inInfos">the copying infos.</param>
        public ArMeshes(ArMeshes inArMeshes, CopyingInfos inInfos)
            : base(inArMeshes, inInfos)
        {
            // When copying infos are given, the list goes through inInfos.Copy so the copy can map
            // members. Without them the new collection holds the same mesh instances as the
            // source.
            if (inInfos != null)
            {
                this.arMeshList = inArMeshes.arMeshList != null ? inInfos.Copy(inArMeshes.arMeshList) : null;
            }
            else
            {
                this.arMeshList = inArMeshes.arMeshList != null ? new ObservableCollection<IArMesh>(inArMeshes.arMeshList) : null;
            }
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inArMeshes">ArMeshes to copy.</param>
        /// <param name="inInfos">the copying infos.</param>
        public ArMeshes(ArMeshes inArMeshes, AssemblyOccurrencingInfos inInfos)
            : base(inArMeshes, inInfos)
        {
            //On cré une list d'occurrence des formes contenue dans l'arMeshes à copier
            if (inArMeshes.arMeshList != null)
            {
                // Builds an occurrence of each member with the occurrence id and count from
                // inInfos. No frame or user name is given, so each item's own CreateOccurrenceItem
                // decides them.
                ObservableCollection<IArMesh> list = new ObservableCollection<IArMesh>();
                for (int i = 0; i < inArMeshes.arMeshList.Count; i++)
                {
                    IShape ish = inArMeshes.arMeshList[i];
                    IArMesh appli = ish.CreateOccurrenceItem(null, null, inInfos.Id, inInfos.Nb) as IArMesh;
                    // A member whose occurrence is not an IArMesh is dropped, so the copy can hold
                    // fewer items than the source.
                    if (appli != null)
                    {
                        appli.SetParentRaw(this);
                        list.Add(appli);
                    }
                }
                // Set raw because the new members are already parented above and a constructor
                // should not record undo actions.
                this.SetArMeshListRaw(list);
            }
        }

        #region IEquatable implementation

        /// <summary>
        /// Equals methods. If other obj type is not in the good one, return false.
        /// </summary>
        /// <param name="obj">the object to test.</param>
        /// <returns>true if equals.</returns>
        public override bool Equals(object obj)
        {
            // Any object that is not an ArMeshes becomes null here, and the typed Equals returns
            // false for null.
            return this.Equals(obj as ArMeshes);
        }
        #endregion

        #region BaseContainer methods

        public override bool IsSelectable
        {
            get
            {
                // Selectable only while at least one member is not a ghost and is visible. For
                // example, two meshes, one ghost and one hidden, give false, and a null list gives
                // false.
                if (this.arMeshList == null) { return false; }
                for (int i = 0; i < this.arMeshList.Count; i++)
                {
                    IArMesh vCont = this.arMeshList[i];
                    if (vCont.IsGhost == false
                        && vCont.IsVisible == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #region IAssembly methods

        #region Manage shapes

        /// <summary>
        /// Appends at the end under optional undo/redo, then sets the parent with the same undo
        /// flag so both steps are recorded together or not at all.
        /// </summary>
        public void AddShape(IArMesh inShape, bool inManageUndoRedo)
        {
            if (this.arMeshList == null)
            {
                this.arMeshList = new ObservableCollection<IArMesh>();
            }
            this.InsertByReference(this.arMeshList, this.arMeshList.Count, inShape,
                null, nameof(this.ArMeshList), ArMeshListPM, inManageUndoRedo);
            inShape.SetParent(this, inManageUndoRedo);
        }

        /// <summary>
        /// Raw append: adds back references, appends, and sets the parent with no notification or
        /// undo entry.
        /// </summary>
        public void AddShapeRaw(IArMesh inShape)
        {
            if (this.arMeshList == null)
            {
                this.arMeshList = new ObservableCollection<IArMesh>();
            }
            this.SetBackReferencesRaw(inShape, nameof(this.ArMeshList), ArMeshListPM);
            this.arMeshList.Add(inShape);
            inShape.SetParentRaw(this);
        }

        /// <summary>
        /// Removes a shape.
        /// </summary>
        /// <param name="inShape">the shape to remove.</param>
        /// <param name="inManageUndoRedo">true if undo/redo should be managed.</param>
        /// <returns>true if removed.</returns>
        public bool RemoveShape(IArMesh inShape, bool inManageUndoRedo)
        {
            if (this.arMeshList == null)
            {
                return false;
            }
            int index = -1;
            // Scans from the end, so with duplicates the last occurrence is removed. For [a, b,
            // a], removing a drops index 2.
            for (int i = this.arMeshList.Count - 1; i >= 0; i--)
            {
                if (this.arMeshList[i] == inShape) { index = i; break; }
            }

            if (index == -1)
            {
                return false;
            }

            this.RemoveAtByReference(this.arMeshList, index, null, nameof(this.ArMeshList), ArMeshListPM, inManageUndoRedo);

            // Clears the parent after removal, recorded with the same undo flag as the removal.
            inShape.SetParent(null, inManageUndoRedo);
            return true;
        }
        /// <summary>
        /// Add a ArMesh with an handle to show it.
        /// </summary>
        /// <param name="inArMesh">The ArMesh to add.</param>
        /// <param name="inRegister">True to register in the scene</param>
        /// <param name="inContext">The handle context</param>
        /// <param name="inManageUndoRedo">True if the undo/redo must be managed.</param>
        public void AddArMesh(IArMesh inArMesh, bool inRegister, HandleContext inContext, bool inManageUndoRedo)
        {
            this.cacheLock.EnterWriteLock();
            try
            {
                IUndoRedoManager undoRedoManager = this.UndoRedoManager;
                bool openList = false;
                // Grouping and the registration entry happen only when the caller asks for undo,
                // registration is requested, recording is on and the manager can accept an action.
                bool manageUndoRedo = inManageUndoRedo && inRegister && this.UndoRedoRecording
              && undoRedoManager != null && undoRedoManager.CanPushAction();
                if (manageUndoRedo)
                {
                    // OpenListAction reports whether this call opened a group; only that case
                    // closes it below, so an enclosing group that is already open is left to its
                    // owner.
                    openList = undoRedoManager.OpenListAction();
                }

                if (this.arMeshList == null)
                {
                    this.arMeshList = new ObservableCollection<IArMesh>();
                }
                // The insert passes inManageUndoRedo for undo/redo management, so it records
                // itself only when the caller asks for it.
                this.InsertByReference(this.arMeshList, this.arMeshList.Count, inArMesh,
                    (a, b) => OnPropertyChanged(nameof(this.ArMeshList), ArMeshListPM), nameof(this.ArMeshList), ArMeshListPM, inManageUndoRedo);

                // The registration action is pushed after the insert, inside the same group, so
                // one undo step covers both.
                if (manageUndoRedo)
                {
                    undoRedoManager.PushAction(new RegistrationAction(inArMesh, this.Parent.Parent as IScene, true));
                    if (openList)
                    {
                        undoRedoManager.CloseListAction();
                    }
                }
                // Registers with the scene two parent levels up only when this assembly has a
                // handle, while the undo entry above does not depend on the handle.
                if (inRegister && this.Handle != null)
                {
                    inArMesh.Register(this.Parent.Parent as IScene, inContext);
                }
            }
            finally
            {
                this.cacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Remove a ArMesh with an handle to show it.
        /// </summary>
        /// <param name="inArMesh">The ArMesh to remove.</param>
        /// <param name="inManageUndoRedo">True if the undo/redo must be managed.</param>
        public bool RemoveArMesh(IArMesh inArMesh, bool inManageUndoRedo)
        {
            // Returns false without side effects when the list is null or the mesh is not in it.
            // The search runs from the end as in RemoveShape.
            if (this.arMeshList == null)
            {
                return false;
            }
            int index = -1;
            for (int i = this.arMeshList.Count - 1; i >= 0; i--)
            {
                if (this.arMeshList[i] == inArMesh) { index = i; break; }
            }

            if (index == -1)
            {
                return false;
            }
            IUndoRedoManager undoRedoManager = this.UndoRedoManager;
            bool openList = false;
            // Unlike AddArMesh, the condition uses the mesh's own handle: a mesh that was never
            // registered gets no registration undo entry.
            bool manageUndoRedo = inManageUndoRedo && inArMesh.Handle != null && this.UndoRedoRecording
                && undoRedoManager != null && undoRedoManager.CanPushAction();
            if (manageUndoRedo)
            {
                openList = undoRedoManager.OpenListAction();
                // Pushed before unregistering and removing, so the registration change comes first
                // in the group.
                undoRedoManager.PushAction(new RegistrationAction(inArMesh, (IScene)this.Parent.Parent, false));
            }
            // Unregisters only meshes that have a handle, and does so before the removal from the
            // list.
            if (inArMesh.Handle != null)
            {
                inArMesh.Unregister((IScene)this.Parent.Parent);
            }
            this.RemoveAtByReference(this.arMeshList, index,
                (a, b) => OnPropertyChanged(nameof(this.ArMeshList), ArMeshListPM), nameof(this.ArMeshList), ArMeshListPM, inManageUndoRedo);

            // Closes the group only if this method opened it; openList stays false when undo is
            // not managed.
            if (openList)
            {
                undoRedoManager.CloseListAction();
            }

            return true;
        }
        #endregion Manage shapes

        /// <summary>
        /// Indicates if this container is an occurrence.
        /// </summary>
        public override bool IsOccurrence { get { return false; } }

        /// <summary>
        /// Creates the occurrence item.
        /// </summary>
        /// <param name="inFrame">the frame of the created object.</param>
        /// <param name="inUserName">The user name.</param>
        /// <param name="inId">The occurrence identifier.</param>
        /// <param name="inNb">The occurrence number.</param>
        /// <returns>The occurence of this object.</returns>
        public override IAssembly CreateOccurrenceItem(FrameRef inFrame, string inUserName, int inId, int inNb)
        {
            // A given user name is used as is. Otherwise, with an id, the count is added: UserName
            // "Mesh", id 2, count 5 gives "Mesh (2/5)". An id of -1 keeps "Mesh".
            AssemblyOccurrencingInfos infos = new AssemblyOccurrencingInfos()
            {
                Frame = inFrame,
                UserName = String.IsNullOrEmpty(inUserName)
            ? (inId != -1 ? this.UserName + string.Format(" ({0}/{1})", inId, inNb) : this.UserName)
            : inUserName,
                Id = inId,
                Nb = inNb
            };
            return new ArMeshes(this, infos);
        }

        /// <summary>
        /// Indicates if this assembly contains a sceneObject (directly or in sub assemblies).
        /// </summary>
        /// <param name="inSceneObject">The object to test.</param>
        /// <returns>true if contained.</returns>
        public override bool Contains(ISceneObject inSceneObject)
        {
            // Matches on Identifier against this assembly and its direct members only;
            // AssembliesCount is 0, so there are no sub-assemblies to search.
            if (this.Identifier == inSceneObject.Identifier)
            {
                return true;
            }
            if (this.arMeshList == null)
            {
                return false;
            }
            for (int i = 0; i < this.arMeshList.Count; i++)
            {
                if (this.arMeshList[i].Identifier == inSceneObject.Identifier)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the count of assemblies.
        /// </summary>
        public override int AssembliesCount
        {
            // This assembly holds no sub-assemblies, so GetAssembly returns null for any index.
            get { return 0; }
        }

        /// <summary>
        /// Gets an assembly.
        /// </summary>
        /// <param name="inIndex">The index of assembly to get.</param>
        /// <returns>The assembly.</returns>
        public override IAssembly GetAssembly(int inIndex)
        {
            return null;
        }

        /// <summary>
        /// Gets the count of shapes.
        /// </summary>
        public override int ShapesCount
        {
            get { return this.arMeshList == null ? 0 : this.arMeshList.Count; }
        }

        /// <summary>
        /// Gets a shape.
        /// </summary>
        /// <param name="inIndex">The index of the shape to get.</param>
        /// <returns>The shape.</returns>
        public override IShape GetShape(int inIndex)
        {
            // The index must be below ShapesCount; there is no null or range check here.
            return this.arMeshList[inIndex];
        }

        public override void GetShapes(HashSet<IShape> inShapes)
        {
            if (this.arMeshList != null)
            {
                // Adds the members to the caller's set, so duplicates and shapes already in the
                // set collapse.
                inShapes.UnionWith(this.arMeshList);
            }
        }
        #endregion IAssembly methods
        #endregion BaseContainer methods
        #region IEditable implementations
        /// <summary>
        /// Lazily yields the base items first, then each non-null mesh.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (var item in base.GetReferencedItems())
            {
                yield return item;
            }
            if (this.arMeshList != null)
            {
                for (int i = 0; i < arMeshList.Count; i++)
                {
                    IArMesh p = this.arMeshList[i];
                    if (p != null) { yield return p; }
                }
            }
        }

        /// <summary>
        /// Each non-null mesh is wrapped with the ArMeshList property name and ArMeshListPM, so
        /// later reference updates raise the right change.
        /// </summary>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (var item in base.GetByReferenceItems())
            {
                yield return item;
            }
            if (this.arMeshList != null)
            {
                for (int i = 0; i < this.arMeshList.Count; i++)
                {
                    IArMesh p = this.arMeshList[i];
                    if (p != null) { yield return new ByReference(p, nameof(this.ArMeshList), ArMeshListPM); }
                }
            }
        }

        #region ISimilar

        /// <summary>
        /// Indicates if this instance is similar as the <paramref name="inOther"/> instance.
        /// </summary>
        /// <param name="inOther">Other object to test.</param>
        /// <returns>True if similar.</returns>
        public override bool IsSimilar(object inOther)
        {
            ArMeshes other = inOther as ArMeshes;
            if (other == null) { return false; }
            // The member lists are compared first, and base similarity is checked only when they
            // match.
            if (!Editable.AreSimilar(this.arMeshList, other.arMeshList)) { return false; }
            return base.IsSimilar(other);
        }
        #endregion
        #region IEquatable

        public bool Equals(ArMeshes other)
        {
            if (other == null) { return false; }
            // Compares the lists with ListReferenceEquals before falling back to base equality.
            if (!GalriVo.Base.Extensions.EqualsExtension.ListReferenceEquals(this.arMeshList, other.arMeshList)) { return false; }
            return base.Equals(other);
        }
        #endregion

        #region IEqualisable

        /// <summary>
        /// Copies the other instance's list through the undo-aware property setter when the lists
        /// differ.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            ArMeshes other = inOther as ArMeshes;
            if (other == null) { return false; }
            bool hasModified = false;
            if (!GalriVo.Base.Extensions.EqualsExtension.ListReferenceEquals(this.arMeshList, other.arMeshList))
            {
                this.ArMeshList = other.arMeshList;
                hasModified = true;
            }
            // The non-short-circuit | makes base.Equalise run even when the list was already
            // changed.
            return hasModified | base.Equalise(inOther);
        }
        #endregion

        #region IReplaceable

        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            ArMeshes other = inOther as ArMeshes;
            // Adds nothing of its own beyond the type check; all replacement is done by the base
            // class.
            if (other == null) { return false; }
            return base.Replace(other, inInfos);
        }

        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            bool hasModified = false;
            // Replacements inside the list go back through SetArMeshList, so they respect the undo
            // flag supplied by inInfos.
            hasModified |= inInfos.Replace(this, this.arMeshList, inOld, inNew, (v, b) => this.SetArMeshList(v, b));
            return hasModified | base.ReplaceReference(inOld, inNew, inInfos);
        }
        #endregion
        #region IKnowObject implementation

        /// <summary>
        /// Named by the KnownType attribute and found by reflection. It returns every type the
        /// application's factory knows, so the data contract can resolve any member type.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }


        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier for every ArMeshes instance.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("2084C912-2504-413C-A249-45616614E293");

        public override Guid GetTypeIdentifier()
        {
            return ArMeshes.TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Creates an empty instance with a null list, for later filling by ReadRaw or by the
            // data contract members.
            return () => new ArMeshes();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new ArMeshes(reader);
        }

        /// <summary>
        /// Declares only this class itself.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(ArMeshes) };
        }
        #endregion
        #region IClonable

        public override object Clone()
        {
            // Uses the copy constructor without copying infos, so the clone shares the same mesh
            // instances in a new collection.
            return new ArMeshes(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new ArMeshes(this, inInfos);
        }

        /// <summary>
        /// The infos must be AssemblyOccurrencingInfos; any other OccurrencingInfos makes the cast
        /// throw.
        /// </summary>
        public override object Occurrence(OccurrencingInfos inInfos)
        {
            return new ArMeshes(this, (AssemblyOccurrencingInfos)inInfos);
        }
        #endregion
        #region IWritable

        /// <summary>
        /// Writes the base data first and then the list by reference. The returned size is the sum
        /// of both writes.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long result = base.WriteRaw(inWriter);
            result += inWriter.WriteByReferences(nameof(ArMeshList), this.arMeshList);

            return result;
        }
        #endregion
        #region IReadable

        /// <summary>
        /// Reads in the same sequence as WriteRaw: base data, then the ArMeshList references, with
        /// the same two callbacks as the deserialization constructor.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            inReader.ReadByReferences<IArMesh>(nameof(ArMeshList), this,
                l => { this.arMeshList = l != null ? new ObservableCollection<IArMesh>(l) : null; }, (i, r) => this.arMeshList[i] = r, ArMeshListPM);


        }
        #endregion

        #endregion
    }
}
