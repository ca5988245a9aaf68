/*
 * Stores a list of scene objects as a configuration state and connects it to the base State
 * machinery for setting, copying, comparing, replacing and serializing. Public setters go through
 * SetByReferences with optional undo/redo and a change notification. The raw setter and the
 * constructors assign directly, after any back-reference adjustment. The graph methods expose each
 * list entry to base traversal, and WriteRaw and ReadRaw handle the list after the base data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Comparers;
using GalriVo.Geometry.Scenes;
using GalriVo.Base.Extensions;

namespace GalriVo.Geometry.Configurations.States
{
    /// <summary>
    /// KnownType names GetKnownType by string, so renaming that method breaks DataContract
    /// known-type lookup.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public abstract class SceneObjectListState<TSceneObject> : State, IEquatable<SceneObjectListState<TSceneObject>>
        where TSceneObject : class, ISceneObject
    {
        // Property modifications
        private const PropertyModifications SceneObjectListPM = PropertyModifications.Specific2;


        // Members
#region SceneObjectList

        private List<TSceneObject> sceneObjectList;
        [IgnoreDataMember]
        [IgnoreEntityFramework]
        public List<TSceneObject> SceneObjectList
        {
            get { return sceneObjectList; }
            // Assigning the property always records undo/redo; call SetSceneObjectList with false
            // to skip it.
            set { SetSceneObjectList(value, true); }
        }
        public void SetSceneObjectList(List<TSceneObject> inValue, bool inManageUndoRedo)
        {
            // The lambda performs the store and raises a change notification with
            // SceneObjectListPM, the same flag that SetByReferences receives.
            this.SetByReferences(
                sceneObjectList,
                inValue,
                (v) =>
                {
                    sceneObjectList = v;
                    OnPropertyChanged(nameof(SceneObjectList), SceneObjectListPM);
                },
                nameof(SceneObjectList),
                SceneObjectListPM,
                inManageUndoRedo
            );
        }
        public void SetSceneObjectListRaw(List<TSceneObject> inValue)
        {
            // Back references are adjusted while sceneObjectList still holds the old list, so this
            // call must stay before the assignment; no change notification is raised.
            this.ModifyBackReferencesRaw(sceneObjectList, inValue, nameof(SceneObjectList), SceneObjectListPM);

            sceneObjectList = inValue;
        }
#endregion
        
        // Constructors
        protected SceneObjectListState()
            : base()
        {
            // A state built this way has no list; the graph, write and copy paths check for null.
            sceneObjectList = null;
        }
        protected SceneObjectListState(List<TSceneObject> inSceneObjectList)
        {
            // The raw setter is used, so construction produces no undo entry or change
            // notification.
            SetSceneObjectListRaw(inSceneObjectList);
        }
        public SceneObjectListState(IReader inReader)
            : base(inReader)
        {
            // The first callback stores the whole list; the second writes one entry at index i, so
            // it relies on that list already being assigned with more than i entries.
            inReader.ReadByReferences<TSceneObject>(nameof(SceneObjectList), this,
                l =>
                { sceneObjectList = l; },
                (i, r) =>
                { sceneObjectList[i] = r; },
                SceneObjectListPM
            );
        }
        // Copy constructors
        protected SceneObjectListState(SceneObjectListState<TSceneObject> inSceneObjectListState)
        : this(inSceneObjectListState, null)
        { }
        /// <summary>
        /// With CopyingInfos the list goes through inInfos.Copy; without it, a new list holds the
        /// same scene object instances, so the copy shares objects but not the list.
        /// </summary>
        protected SceneObjectListState(SceneObjectListState<TSceneObject> inSceneObjectListState, CopyingInfos inInfos)
            : base(inSceneObjectListState, inInfos)
        {
            // Scene objects
            if (inInfos != null)
            { sceneObjectList = (inSceneObjectListState.sceneObjectList != null) ? inInfos.Copy(inSceneObjectListState.sceneObjectList) : null; }
            else
            {
                sceneObjectList = (inSceneObjectListState.sceneObjectList != null) ? new List<TSceneObject>(inSceneObjectListState.sceneObjectList) : null; }
        }

        // Graph
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Base items come first, then every list entry in index order, duplicates included; a
            // null list adds nothing.
            foreach (IEditable c in base.GetReferencedItems())
            { yield return c; }
            if (sceneObjectList != null)
            {
                for(int i = 0; i < sceneObjectList.Count; i++)
                { yield return sceneObjectList[i]; }
            }
        }
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (ByReference c in base.GetByReferenceItems())
            { yield return c; }
            if (sceneObjectList != null)
            {
                // One ByReference per entry, tagged with the list's property name and PM flag, so
                // an object listed twice yields two entries.
                for(int i = 0; i < sceneObjectList.Count; i++)
                { yield return new ByReference(sceneObjectList[i], nameof(SceneObjectList), SceneObjectListPM); }
            }
        }
        
        // Similarity
        public override bool Equals(Object obj)
        {
            return this.Equals(obj as SceneObjectListState<TSceneObject>);
        }
        public override int GetHashCode()
        {
            // Uses the identity hash, so the value stays fixed while the list changes.
            return RuntimeHelpers.GetHashCode(this);
        }
        public override void Unreference(bool inManageUndoRedo)
        {
            // The list is cleared before the base unreferences, with the same undo setting.
            this.SetSceneObjectList(null, inManageUndoRedo);

            base.Unreference(inManageUndoRedo);
        }
        public override bool IsSimilar(Object inOther)
        {
            SceneObjectListState<TSceneObject> otherState = inOther as SceneObjectListState<TSceneObject>;
            if (otherState == null)
            { return false; }
            if (!Editable.AreSimilar(sceneObjectList, otherState.sceneObjectList))
            { return false; }
            return base.IsSimilar(otherState);
        }
        public bool Equals(SceneObjectListState<TSceneObject> other)
        {
            if (other == null)
            { return false; }
            // Entries are compared with ListReferenceEquals before the base comparison.
            if (!sceneObjectList.ListReferenceEquals(other.sceneObjectList))
            { return false; }
            return base.Equals(other);
        }
        public override bool Equalise(Object inOther)
        {
            SceneObjectListState<TSceneObject> otherState = inOther as SceneObjectListState<TSceneObject>;
            if (otherState == null)
            { return false; }
            bool rtn = false;
            if (!sceneObjectList.ListReferenceEquals(otherState.sceneObjectList))
            {
                // Stores the other state's list instance itself through the property, with
                // undo/redo, so both states then hold one list object.
                SceneObjectList = otherState.sceneObjectList;
                rtn = true;
            }
            // The non-short-circuit | makes base.Equalise run even after the list changed; the
            // result is true if either part changed.
            return rtn | base.Equalise(inOther);
        }
        
        /// <summary>
        /// Returns all types from the current application's KnownObjectFactory, so
        /// ApplicationContext.Current must be set when known types are resolved.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        // Replacement
        public override bool Replace(Object inOther, ReplacingInfos inInfos)
        {
            // Only the type is checked here; the list is left untouched and the rest goes to the
            // base.
            SceneObjectListState<TSceneObject> otherState = inOther as SceneObjectListState<TSceneObject>;
            if (otherState == null)
            { return false; }
            return base.Replace(otherState, inInfos);
        }
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // The callback routes any new list through SetSceneObjectList with the undo flag b
            // supplied by inInfos.
            bool rtn = inInfos.Replace(this, sceneObjectList, inOld, inNew, (v,b) =>
                {
                    SetSceneObjectList(v, b);
                }
            );
            // The | keeps base.ReplaceReference running even when the list was already changed.
            return rtn | base.ReplaceReference(inOld, inNew, inInfos);
        }
        
        // Serialization
        protected override long WriteRaw(IWriter inWriter)
        {
            long rtn = base.WriteRaw(inWriter);
            // The returned size adds the list's written size to the base's; ReadRaw must read base
            // then list in this same order.
            rtn += inWriter.WriteByReferences(nameof(SceneObjectList), sceneObjectList);
            return rtn;
        }
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Mirrors the reader constructor; both must stay in step with WriteRaw.
            inReader.ReadByReferences<TSceneObject>(nameof(SceneObjectList), this,
                l =>
                { sceneObjectList = l; },
                (i, r) =>
                { sceneObjectList[i] = r; },
                SceneObjectListPM
            );
        }
    }
}
