/*
 * Stores a set of scene objects as a configuration state. It uses the same set, copy, compare,
 * replace and serialize flow as the list-based state, but on a HashSet. Public setters go through
 * SetByReferences with optional undo/redo and a change notification. The raw setter and the
 * constructors assign directly, after any back-reference adjustment. Equality ignores order
 * through SetsEqual. Graph traversal follows whatever order the set enumerates in.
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
    public abstract class SceneObjectSetState<TSceneObject> : State, IEquatable<SceneObjectSetState<TSceneObject>>
        where TSceneObject : class, ISceneObject
    {
        // Property modifications
        private const PropertyModifications SceneObjectSetPM = PropertyModifications.Specific2;


        // Members
#region SceneObjectSet

        private HashSet<TSceneObject> sceneObjectSet;
        [IgnoreDataMember]
        [IgnoreEntityFramework]
        public HashSet<TSceneObject> SceneObjectSet
        {
            get { return sceneObjectSet; }
            // Assigning the property always records undo/redo; call SetSceneObjectSet with false
            // to skip it.
            set { SetSceneObjectSet(value, true); }
        }
        public void SetSceneObjectSet(HashSet<TSceneObject> inValue, bool inManageUndoRedo)
        {
            // The lambda performs the store and raises a change notification with
            // SceneObjectSetPM, the same flag that SetByReferences receives.
            this.SetByReferences(
                sceneObjectSet,
                inValue,
                (v) =>
                {
                    sceneObjectSet = v;
                    OnPropertyChanged(nameof(SceneObjectSet), SceneObjectSetPM);
                },
                nameof(SceneObjectSet),
                SceneObjectSetPM,
                inManageUndoRedo
            );
        }
        public void SetSceneObjectSetRaw(HashSet<TSceneObject> inValue)
        {
            // Back references are adjusted while sceneObjectSet still holds the old set, so this
            // call must stay before the assignment; no notification is raised.
            this.ModifyBackReferencesRaw(sceneObjectSet, inValue, nameof(SceneObjectSet), SceneObjectSetPM);

            sceneObjectSet = inValue;
        }
#endregion
        
        // Constructors
        protected SceneObjectSetState()
            : base()
        {
            // A state built this way has no set; the graph, write and copy paths check for null.
            sceneObjectSet = null;
        }
        protected SceneObjectSetState(HashSet<TSceneObject> inSceneObjectSet)
        {
            // Keeps the caller's set instance together with whatever comparer it was built with;
            // only the reader and the plain copy build sets with
            // SceneObjectReferenceEqualityComparer.
            SetSceneObjectSetRaw(inSceneObjectSet);
        }
        public SceneObjectSetState(IReader inReader)
            : base(inReader)
        {
            // The first callback builds a new set from l with a fresh comparer; the second ignores
            // index i and adds r, so an item the comparer already holds is not added twice.
            inReader.ReadByReferences(nameof(SceneObjectSet), this,
                l =>
                { sceneObjectSet = new HashSet<TSceneObject>(l, new SceneObjectReferenceEqualityComparer<TSceneObject>()); },
                (i, r) =>
                { sceneObjectSet.Add(r); },
                SceneObjectSetPM,
                new SceneObjectReferenceEqualityComparer<TSceneObject>()
            );
        }
        // Copy constructors
        protected SceneObjectSetState(SceneObjectSetState<TSceneObject> inSceneObjectSetState)
        : this(inSceneObjectSetState, null)
        { }
        /// <summary>
        /// With CopyingInfos the set goes through inInfos.Copy; otherwise a new set is built below.
        /// </summary>
        protected SceneObjectSetState(SceneObjectSetState<TSceneObject> inSceneObjectSetState, CopyingInfos inInfos)
            : base(inSceneObjectSetState, inInfos)
        {
            // Scene objects
            if (inInfos != null)
            { sceneObjectSet = (inSceneObjectSetState.sceneObjectSet != null) ? inInfos.Copy(inSceneObjectSetState.sceneObjectSet) : null; }
            else
            {
                // The new set holds the same scene objects and gets a new
                // SceneObjectReferenceEqualityComparer rather than the source set's comparer.
                sceneObjectSet = (inSceneObjectSetState.sceneObjectSet != null) ? new HashSet<TSceneObject>(inSceneObjectSetState.sceneObjectSet, new SceneObjectReferenceEqualityComparer<TSceneObject>()) : null; }
        }

        // Graph
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable c in base.GetReferencedItems())
            { yield return c; }
            if (sceneObjectSet != null)
            {
                // HashSet enumeration order is unspecified, so the order of these items can differ
                // from the order they were added in.
                foreach(TSceneObject e in sceneObjectSet)
                { yield return e; }
            }
        }
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (ByReference c in base.GetByReferenceItems())
            { yield return c; }
            if (sceneObjectSet != null)
            {
                // One ByReference per member, tagged with the set's property name and PM flag.
                foreach (TSceneObject e in sceneObjectSet)
                { yield return new ByReference(e, nameof(SceneObjectSet), SceneObjectSetPM); }
            }
        }
        
        // Similarity
        public override bool Equals(Object obj)
        {
            return this.Equals(obj as SceneObjectSetState<TSceneObject>);
        }
        public override int GetHashCode()
        {
            // Uses the identity hash, so the value stays fixed while the set changes.
            return RuntimeHelpers.GetHashCode(this);
        }
        public override void Unreference(bool inManageUndoRedo)
        {
            // The set is cleared before the base unreferences, with the same undo setting.
            this.SetSceneObjectSet(null, inManageUndoRedo);

            base.Unreference(inManageUndoRedo);
        }
        public override bool IsSimilar(Object inOther)
        {
            SceneObjectSetState<TSceneObject> otherState = inOther as SceneObjectSetState<TSceneObject>;
            if (otherState == null)
            { return false; }
            // Editable.AreSimilar decides on the sets before the base similarity check runs.
            if (!Editable.AreSimilar(sceneObjectSet, otherState.sceneObjectSet))
            { return false; }
            return base.IsSimilar(otherState);
        }
        public bool Equals(SceneObjectSetState<TSceneObject> other)
        {
            if (other == null)
            { return false; }
            // SetsEqual ignores order, so {a, b} and {b, a} count as equal.
            if (!SetsEqual(sceneObjectSet, other.sceneObjectSet))
            { return false; }
            return base.Equals(other);
        }
        public override bool Equalise(Object inOther)
        {
            SceneObjectSetState<TSceneObject> otherState = inOther as SceneObjectSetState<TSceneObject>;
            if (otherState == null)
            { return false; }
            bool rtn = false;
            if (!SetsEqual(sceneObjectSet, otherState.sceneObjectSet))
            {
                // Stores the other state's set instance itself through the property, with
                // undo/redo, so both states then hold one set object.
                SceneObjectSet = otherState.sceneObjectSet;
                rtn = true;
            }
            // The non-short-circuit | makes base.Equalise run even after the set changed.
            return rtn | base.Equalise(inOther);
        }
        private static bool SetsEqual(HashSet<TSceneObject> inFirst, HashSet<TSceneObject> inSecond)
        {
            // Two nulls are equal and one null is unequal, so null against {a} gives false; this
            // also keeps null out of SetEquals, which throws on a null argument.
            if (inFirst == null || inSecond == null)
            { return inFirst == inSecond; }
            // SetEquals uses inFirst's comparer, so the result can depend on argument order when
            // the two sets were built with different comparers.
            return inFirst.SetEquals(inSecond);
        }
        
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Returns all types from the current application's KnownObjectFactory, so
            // ApplicationContext.Current must be set when known types are resolved.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        // Replacement
        public override bool Replace(Object inOther, ReplacingInfos inInfos)
        {
            // Only the type is checked here; the set is left untouched and the rest goes to the
            // base.
            SceneObjectSetState<TSceneObject> otherState = inOther as SceneObjectSetState<TSceneObject>;
            if (otherState == null)
            { return false; }
            return base.Replace(otherState, inInfos);
        }
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // The callback routes any new set through SetSceneObjectSet with the undo flag b
            // supplied by inInfos.
            bool rtn = inInfos.Replace(this, sceneObjectSet, inOld, inNew, (v,b) =>
                {
                    SetSceneObjectSet(v, b);
                }
            );
            // The | keeps base.ReplaceReference running even when the set was already changed.
            return rtn | base.ReplaceReference(inOld, inNew, inInfos);
        }
        
        // Serialization
        protected override long WriteRaw(IWriter inWriter)
        {
            long rtn = base.WriteRaw(inWriter);
            // The returned size adds the set's written size to the base's; ReadRaw must read base
            // then set in this order.
            rtn += inWriter.WriteByReferences(nameof(SceneObjectSet), sceneObjectSet);
            return rtn;
        }
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Mirrors the reader constructor; both must stay in step with WriteRaw.
            inReader.ReadByReferences(nameof(SceneObjectSet), this,
                l =>
                { sceneObjectSet = new HashSet<TSceneObject>(l, new SceneObjectReferenceEqualityComparer<TSceneObject>()); },
                (i, r) =>
                { sceneObjectSet.Add(r); },
                SceneObjectSetPM,
                new SceneObjectReferenceEqualityComparer<TSceneObject>()
            );
        }
    }
}
