/*
 * ArPlanes is an assembly that holds an ordered, possibly null observable list of IArPlane items,
 * exposes them as its shapes and reports no child assemblies. The list changes through two paths:
 * the undo-aware members go through the by-reference helpers and the undo/redo manager, while the
 * Raw members only update back references and the field. AddArPlane and RemoveArPlane also
 * register or unregister a plane with the scene found at Parent.Parent, recording that inside a
 * list action when undo is on. Copy and occurrence constructors build the list from a source
 * instance, and serialization writes and reads the list by reference.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Actions;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Extensions;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace GalriVo.Geometry.ArFeatures
{
    [System.Runtime.Serialization.DataContract]
    [System.Runtime.Serialization.KnownType(nameof(GetKnownType))]
    public class ArPlanes : BaseAssembly, IArPlanes, IEquatable<ArPlanes>
    {
        /// <summary>
        /// Modification kind passed with ArPlaneList to reads, back-reference updates, undo-aware
        /// edits and change notifications.
        /// </summary>
        private const PropertyModifications ArPlaneListPM = PropertyModifications.List;

        /// <summary>
        /// Constant returned by GetTypeIdentifier, the same for every instance of this class.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("85A0490A-EE7D-4922-8533-9F46B8A93BB9");

        /// <summary>
        /// A null list is distinct from an empty one and most members check for it. GetShape,
        /// SetArPlane and SetArPlaneRaw index it directly, so their callers need a non-null list.
        /// </summary>
        private ObservableCollection<IArPlane> arPlaneList;

        public static string LocalizedClassName => Properties.Resources.ArPlanes_ArPlanes;

        #region Construtors

        /// <summary>
        /// The default constructor, initialise properties to there default values.
        /// </summary>
        public ArPlanes()
            : base()
        {
            // Starts with no list; AddShape, AddShapeRaw and AddArPlane create one on first
            // insertion.
            arPlaneList = null;
        }

        /// <summary>
        /// The full constructor, deserialise the element.
        /// </summary>
        /// <param name="inReader">the archive reader</param>
        protected ArPlanes(IReader inReader)
            : base(inReader)
        {
            // The first callback builds a new collection from what was read, or keeps null. The
            // second fills slot i with resolved reference r, so it relies on the collection from
            // the first.
            inReader.ReadByReferences<IArPlane>(nameof(ArPlaneList), this, l => arPlaneList = l != null ? new ObservableCollection<IArPlane>(l) : null, (i, r) => arPlaneList[i] = r, ArPlaneListPM);
        }

        /// <summary>
        /// The copy constructor, copy all the properties from an assembly.
        /// </summary>
        /// <param name="inAssembly">the assembly from which copy the properties</param>
        public ArPlanes(ArPlanes inAssembly)
            : this(inAssembly, (CopyingInfos)null)
        {

        }

        /// <summary>
        /// The copy constructor, copy all the properties from an assembly.
        /// </summary>
        /// <param name="inArPlanes">the assembly from which copy the properties</param>
        /// <param name="inInfos">The copying infos</param>
        public ArPlanes(ArPlanes inArPlanes, CopyingInfos inInfos)
            : base(inArPlanes, inInfos)
        {
            // With copying infos the list is copied through inInfos.Copy. Without them the new
            // collection holds the same plane instances as the source, so both assemblies share
            // the plane objects.
            if (inInfos != null)
            {
                arPlaneList = inArPlanes.arPlaneList != null ? inInfos.Copy(inArPlanes.arPlaneList) : null;
            }
            else
            {
                arPlaneList = inArPlanes.arPlaneList != null ? new ObservableCollection<IArPlane>(inArPlanes.arPlaneList) : null;
            }
        }

        /// <summary>
        /// The copy constructor, copy all the properties from an assembly.
        /// </summary>
        /// <param name="inArPlanees">the assembly from which copy the properties</param>
        /// <param name="inInfos">The copying infos</param>
        public ArPlanes(ArPlanes inArPlanees, AssemblyOccurrencingInfos inInfos)
            : base(inArPlanees, inInfos)
        {
            // A source with no list leaves this list null.
            if (inArPlanees.arPlaneList != null)
            {
                var lArPlanes = new ObservableCollection<IArPlane>();
                for (int i = 0; i < inArPlanees.arPlaneList.Count; i++)
                {
                    // Each source plane creates its own occurrence with the occurrence id and
                    // count. Results that are not IArPlane are skipped, so the new list can be
                    // shorter than the source.
                    if (inArPlanees.arPlaneList[i].CreateOccurrenceItem(null, null, inInfos.Id, inInfos.Nb) is IArPlane lArPlane)
                    {
                        lArPlane.SetParentRaw(this);
                        lArPlanes.Add(lArPlane);
                    }
                }
                // Installed raw, after every kept plane has this as parent, so no undo is
                // recorded.
                SetArPlaneListRaw(lArPlanes);
            }
        }

        #endregion

        #region ArPlaneList

        /// <summary>
        /// Gets or sets the ArPlane list.
        /// </summary>
        [IgnoreEntityFramework]
        [System.Runtime.Serialization.IgnoreDataMember]
        public ObservableCollection<IArPlane> ArPlaneList
        {
            get => arPlaneList;
            // Assigning through the property always asks for undo.
            set => SetArPlaneList(value, true);
        }

        /// <summary>
        /// Sets the ArPlane list.
        /// </summary>
        public void SetArPlaneList(ObservableCollection<IArPlane> inValue, bool inManageUndoRedo)
        {
            // SetByReferences gets the old and new lists plus a callback that assigns the field
            // and raises the change notification; inManageUndoRedo is passed straight on.
            this.SetByReferences(arPlaneList, inValue, v => { arPlaneList = v; OnPropertyChanged(nameof(ArPlaneList), ArPlaneListPM); }, nameof(ArPlaneList), ArPlaneListPM, inManageUndoRedo);
        }

        /// <summary>
        /// Sets the ArPlane list raw.
        /// </summary>
        public void SetArPlaneListRaw(ObservableCollection<IArPlane> inValue)
        {
            // Back references move from the old list to the new one before the field changes; no
            // undo is recorded and no change notification is raised.
            this.ModifyBackReferencesRaw(arPlaneList, inValue, nameof(ArPlaneList), ArPlaneListPM);
            arPlaneList = inValue;
        }

        [System.Runtime.Serialization.DataMember]
        public int[] ArPlaneListIds
        {
            // A null list serializes as null ids.
            get => arPlaneList?.ToRefIds();
            set
            {
                // Null ids leave the current list as it is rather than clearing it.
                if (value == null) return;
                // The collection is created from the id count. The resolve callback assigns by
                // index, so it needs one slot per id.
                arPlaneList = value.Length.NewObservableCollection<IArPlane>();
                ResolveReferences(value, arPlaneList, (i, r) => arPlaneList[i] = (IArPlane)r, nameof(ArPlaneList), ArPlaneListPM);
            }
        }

        /// <summary>
        /// Sets the ArPlane at specified index.
        /// </summary>
        public void SetArPlane(int inIndix, IArPlane inArPlane, bool inManageUndoRedo)
        {
            // Needs a non-null list and an index in range. The callback replaces the slot and
            // raises the change notification.
            this.SetByReference(arPlaneList[inIndix], inArPlane, v => { arPlaneList[inIndix] = v; OnPropertyChanged(nameof(ArPlaneList), ArPlaneListPM); }, nameof(ArPlaneList), ArPlaneListPM, inManageUndoRedo);
        }

        /// <summary>
        /// Sets the ArPlane at specified index raw.
        /// </summary>
        public void SetArPlaneRaw(int inIndix, IArPlane inArPlane)
        {
            // Same index precondition; back references are updated before the slot is overwritten,
            // without undo.
            this.ModifyBackReferencesRaw(arPlaneList[inIndix], inArPlane, nameof(ArPlaneList), ArPlaneListPM);
            arPlaneList[inIndix] = inArPlane;
        }

        /// <summary>
        /// Set Ar plane and his parent raw.
        /// </summary>
        /// <param name="inIndix">The indix.</param>
        /// <param name="inArPlane">The ar plane.</param>
        public void SetArPlaneAndParentRaw(int inIndix, IArPlane inArPlane)
        {
            // The slot is set first and then the plane's parent; neither step records undo.
            this.SetArPlaneRaw(inIndix, inArPlane);
            inArPlane.SetParentRaw(this);
        }


        #endregion

        /// <summary>
        /// Only AddArPlane takes this lock. With the default no-recursion policy, a nested
        /// AddArPlane on the same thread while the lock is held throws LockRecursionException.
        /// </summary>
        private readonly ReaderWriterLockSlim cacheLock = new ReaderWriterLockSlim();

        protected override string GetLocalizedName() => LocalizedClassName;
        protected override string GetImageResourceName() => "GalriVo.Geometry.Images.arplanes";

        protected override System.Reflection.Assembly GetResourceAssembly()
        {
            // Uses the assembly of the runtime type, which for a subclass can differ from the one
            // defining ArPlanes.
            return this.GetType().GetTypeInfo().Assembly;
        }

        #region Getters/Setters

        public override bool IsSelectable
        {
            get
            {
                // Selectable only if some plane is both not a ghost and visible; a null or empty
                // list gives false. Example: [ghost and visible, non-ghost and hidden] gives
                // false.
                if (arPlaneList is null) return false;
                for (int i = 0; i < arPlaneList.Count; i++)
                {
                    IArPlane lArPlane = arPlaneList[i];
                    if (!lArPlane.IsGhost && lArPlane.IsVisible) return true;
                }
                return false;
            }
        }

        #endregion

        #region Methods

        public void AddShape(IArPlane inShape, bool inManageUndoRedo)
        {
            arPlaneList ??= new ObservableCollection<IArPlane>();
            // Appends at index Count, then sets the parent through the undo-aware setter. Unlike
            // AddArPlane, it neither registers with a scene nor takes the lock.
            this.InsertByReference(arPlaneList, arPlaneList.Count, inShape, null, nameof(ArPlaneList), ArPlaneListPM, inManageUndoRedo);
            inShape.SetParent(this, inManageUndoRedo);
        }

        public void AddShapeRaw(IArPlane inShape)
        {
            arPlaneList ??= new ObservableCollection<IArPlane>();
            // Back references are set before the plane is added; nothing is recorded for undo and
            // no change notification is raised.
            this.SetBackReferencesRaw(inShape, nameof(ArPlaneList), ArPlaneListPM);
            arPlaneList.Add(inShape);
            inShape.SetParentRaw(this);
        }

        public bool RemoveShape(IArPlane inShape, bool inManageUndoRedo)
        {
            if (arPlaneList is null) return false;
            var lIndix = -1;
            // Searches from the end and takes the last reference-equal match. Example: for [A, B,
            // A], removing A removes index 2 and keeps index 0.
            for (int i = arPlaneList.Count - 1; i >= 0; i--)
            {
                if (ReferenceEquals(arPlaneList[i], inShape)) { lIndix = i; break; }
            }
            // When the plane is not found, false is returned and no parent is touched.
            if (lIndix == -1) return false;
            this.RemoveAtByReference(arPlaneList, lIndix, null, nameof(ArPlaneList), ArPlaneListPM, inManageUndoRedo);
            // The parent is cleared after removal, through the undo-aware setter.
            inShape.SetParent(null, inManageUndoRedo);
            return true;
        }

        public void AddArPlane(IArPlane inArPlane, bool inRegister, HandleContext inContext, bool inManageUndoRedo)
        {
            cacheLock.EnterWriteLock();
            try
            {
                var lUndoRedoManager = this.UndoRedoManager;
                var lOpened = false;
                // Registration is undoable only when the caller wants both undo and registration,
                // recording is on, a manager exists and it accepts a new action.
                var lDoRedo = inManageUndoRedo && inRegister && UndoRedoRecording && lUndoRedoManager is not null && lUndoRedoManager.CanPushAction();
                if (lDoRedo)
                    lOpened = lUndoRedoManager.OpenListAction();
                if (arPlaneList == null) arPlaneList = new ObservableCollection<IArPlane>();
                // The insertion records undo when the caller asks for it, joining the open list
                // action; with no list action open it is recorded on its own.
                this.InsertByReference(arPlaneList, arPlaneList.Count, inArPlane, ((a, b) => OnPropertyChanged(nameof(ArPlaneList), ArPlaneListPM)), nameof(ArPlaneList), ArPlaneListPM, inManageUndoRedo);
                if (lDoRedo)
                {
                    // Pushed after the insertion, so the insertion comes first within the list
                    // action. Requires Parent to be set; the scene is null when the grandparent is
                    // not an IScene.
                    lUndoRedoManager.PushAction(new RegistrationAction(inArPlane, Parent.Parent as IScene, true));
                    if (lOpened)
                        lUndoRedoManager.CloseListAction();
                }
                // Registration depends on the register flag and on this assembly having a handle,
                // not on whether undo was recorded.
                if (inRegister && Handle != null)
                    inArPlane.Register(Parent.Parent as IScene, inContext);
            }
            finally
            {
                // Released in finally, so an exception from insertion or registration does not
                // leave the write lock held.
                cacheLock.ExitWriteLock();
            }
        }

        public bool RemoveArPlane(IArPlane inArPlane, bool inManageUndoRedo)
        {
            if (arPlaneList is null) return false;
            // Same last-match search as RemoveShape, but this method takes no lock.
            var lIndix = -1;
            for (int i = arPlaneList.Count - 1; i >= 0; i--)
            {
                if (ReferenceEquals(arPlaneList[i], inArPlane)) { lIndix = i; break; }
            }
            if (lIndix == -1) return false;
            var lUndoRedoManager = this.UndoRedoManager;
            var lOpened = false;
            // Unlike AddArPlane, the plane having a handle decides this instead of a register
            // flag.
            var lDoRedo = inManageUndoRedo && inArPlane.Handle is not null && UndoRedoRecording && lUndoRedoManager is not null && lUndoRedoManager.CanPushAction();
            if (lDoRedo)
            {
                lOpened = lUndoRedoManager.OpenListAction();
                // The unregistration action is pushed before the removal, the reverse of the order
                // in AddArPlane.
                lUndoRedoManager.PushAction(new RegistrationAction(inArPlane, Parent.Parent as IScene, false));
            }

            // Unregistering happens while the plane is still in the list; requires Parent to be
            // set when the plane has a handle.
            if (inArPlane.Handle != null)
                inArPlane.Unregister(Parent.Parent as IScene);
            // The removed plane keeps its parent, unlike in RemoveShape.
            this.RemoveAtByReference(arPlaneList, lIndix, (a, b) => OnPropertyChanged(nameof(ArPlaneList), ArPlaneListPM), nameof(ArPlaneList), ArPlaneListPM, inManageUndoRedo);
            if (lOpened)
                lUndoRedoManager.CloseListAction();
            return true;
        }

        #endregion

        #region IAssembly

        /// <summary>
        /// False even for instances built by CreateOccurrenceItem.
        /// </summary>
        public override bool IsOccurrence => false;

        public override IAssembly CreateOccurrenceItem(FrameRef inFrame, string inUserName, int inId, int inNb)
        {
            // A non-empty name passed in is used as given. Otherwise an id other than -1 appends "
            // (id/nb)" and an id of -1 keeps the current name. Example: name Planes, id 2, nb 5
            // gives "Planes (2/5)".
            var lInfos = new AssemblyOccurrencingInfos() { Frame = inFrame, UserName = string.IsNullOrEmpty(inUserName) ? inId != -1 ? UserName + string.Format(" ({0}/{1})", inId, inNb) : UserName : inUserName, Id = inId, Nb = inNb };
            return new ArPlanes(this, lInfos);
        }

        public override bool Contains(ISceneObject inSceneObject)
        {
            // Matches by Identifier, not by reference: either this assembly or a direct plane.
            // Contains is not called on the planes.
            if (Identifier == inSceneObject.Identifier) return true;
            if (arPlaneList is null) return false;
            for (int i = 0; i < arPlaneList.Count; i++)
            {
                if (arPlaneList[i].Identifier == inSceneObject.Identifier)
                    return true;
            }
            return false;
        }

        #region Assemblies

        /// <summary>
        /// The planes are exposed only as shapes; GetAssembly returns null for any index.
        /// </summary>
        public override int AssembliesCount => 0;

        public override IAssembly GetAssembly(int inIndex)
        {
            return null;
        }

        #endregion

        #region Shapes

        public override int ShapesCount => arPlaneList?.Count ?? 0;

        public override IShape GetShape(int inIndex)
        {
            // Needs a non-null list and an index below ShapesCount.
            return arPlaneList[inIndex];
        }

        public override void GetShapes(HashSet<IShape> inShapes)
        {
            // Adds to the caller's set without clearing it; a null list adds nothing.
            if (arPlaneList != null) inShapes.UnionWith(arPlaneList);
        }
        #endregion

        #endregion

        #region Equatable

        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (var lEditable in base.GetReferencedItems())
                yield return lEditable;
            // Base items come first, then each non-null plane in list order; null slots are
            // skipped.
            if (arPlaneList is not null)
            {
                for (int i = 0; i < arPlaneList.Count; i++)
                {
                    IArPlane lArPlane = arPlaneList[i];
                    if (lArPlane != null)
                        yield return lArPlane;
                }
            }
        }

        /// <summary>
        /// Matches GetReferencedItems, yielding each non-null plane tagged with the list name and
        /// modification kind.
        /// </summary>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (var lByReference in base.GetByReferenceItems())
                yield return lByReference;
            if (arPlaneList is not null)
            {
                for (int i = 0; i < arPlaneList.Count; i++)
                {
                    IArPlane lArPlane = arPlaneList[i];
                    if (lArPlane != null)
                        yield return new ByReference(lArPlane, nameof(ArPlaneList), ArPlaneListPM);
                }
            }
        }

        public override bool IsSimilar(object inOther)
        {
            if (!(inOther is ArPlanes lOther)) return false;
            // A list mismatch returns false before the base comparison runs.
            if (!Editable.AreSimilar(arPlaneList, lOther.arPlaneList)) return false;
            return base.IsSimilar(lOther);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ArPlanes);
        }

        public bool Equals(ArPlanes other)
        {
            if (other is null) return false;
            // Lists compare with ListReferenceEquals on this object's list; base state is compared
            // only after the lists match.
            if (!arPlaneList.ListReferenceEquals(other.arPlaneList)) return false;
            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            if (!(inOther is ArPlanes lOther)) return false;
            var lModified = false;
            if (!arPlaneList.ListReferenceEquals(lOther.arPlaneList))
            {
                // Assigns the other's collection object through the undo-aware setter, so both
                // assemblies then hold the same collection instance.
                ArPlaneList = lOther.arPlaneList;
                lModified = true;
            }
            // The non-short-circuit | makes base.Equalise run even when the list was already
            // changed.
            return lModified | base.Equalise(inOther);
        }

        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            // Only the type is checked here; the plane list is not touched.
            if (!(inOther is ArPlanes lOther)) return false;
            return base.Replace(lOther, inInfos);
        }

        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // inInfos handles swapping inOld for inNew within the list, using SetArPlaneList as
            // the setter; | again makes the base run in every case.
            var lModified = inInfos.Replace(this, arPlaneList, inOld, inNew, (v, m) => SetArPlaneList(v, m));
            return lModified | base.ReplaceReference(inOld, inNew, inInfos);
        }

        #endregion

        #region ISerializable

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // Known types come from the application's known-object factory at call time, so
            // ApplicationContext.Current must be set when the serializer asks.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Factory for an empty instance, as from the default constructor.
            return () => new ArPlanes();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Factory that restores an instance through the reader constructor.
            return (reader) => new ArPlanes(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(ArPlanes) };
        }

        public override object Clone()
        {
            // Uses null copying infos, so the clone shares plane instances with this assembly.
            return new ArPlanes(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new ArPlanes(this, inInfos);
        }

        public override object Occurrence(OccurrencingInfos inInfos)
        {
            // The cast throws InvalidCastException for infos that are not
            // AssemblyOccurrencingInfos.
            return new ArPlanes(this, (AssemblyOccurrencingInfos)inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            long lSize = 0;
            // Base fields are written before the list, the same order ReadRaw reads them. The
            // returned size is the sum of both parts.
            lSize += base.WriteRaw(inWriter);
            lSize += inWriter.WriteByReferences(nameof(ArPlaneList), arPlaneList);
            return lSize;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Same list read as in the reader constructor, run after the base fields are read.
            inReader.ReadByReferences<IArPlane>(nameof(ArPlaneList), this, l => arPlaneList = l != null ? new ObservableCollection<IArPlane>(l) : null, (i, r) => arPlaneList[i] = r, ArPlaneListPM);
        }

        #endregion
    }
}
