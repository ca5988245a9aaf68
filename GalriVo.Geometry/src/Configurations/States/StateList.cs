/*
 * Stores an ordered list of configuration states and applies them one after another to a scene
 * through SetTo. The list is exposed read-only. SetStates changes it with optional undo/redo and a
 * change notification, while the raw setter only assigns. Equalise copies the other list before
 * storing it. The graph methods expose each state to base traversal, and WriteRaw and ReadRaw
 * handle the list after the base data.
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
using GalriVo.Geometry.Documents;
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
    public abstract class StateList<TState>
        : Referenceable, IEquatable<StateList<TState>>, IStateList
        where TState : class, IState
    {
        // Property modifications
        private const PropertyModifications StateListPM = PropertyModifications.Specific3;


        // Members
#region States

        private List<TState> states;
        [IgnoreDataMember]
        [IgnoreEntityFramework]
        public IReadOnlyList<TState> States
        {
            // Returns the backing list typed as IReadOnlyList; it is null after Unreference or
            // SetStates(null).
            get { return states; }
        }
        public void SetStates(List<TState> inValue, bool inManageUndoRedo)
        {
            // The store goes through SetValue, and StateListPM is used only in the change
            // notification.
            this.SetValue(
                states,
                inValue,
                (v) =>
                {
                    states = v;
                    OnPropertyChanged(nameof(States), StateListPM);
                },
                nameof(States),
                inManageUndoRedo
            );
        }
        /// <summary>
        /// Assigns with no undo entry, notification or back-reference adjustment.
        /// </summary>
        public void SetStatesRaw(List<TState> inValue)
        { states = inValue; }
#endregion

        /// <summary>
        /// Each subclass decides whether this list passes the given filter.
        /// </summary>
        public abstract bool Filter(ApplyConfigurationStatesFilters inFilter);

        // Constructors
        protected StateList()
            : base()
        {
            // Starts empty rather than null, so SetTo can loop right after construction.
            states = new List<TState>();
        }
        protected StateList(List<TState> inStates)
        {
            // Keeps the caller's list instance, which may be null.
            SetStatesRaw(inStates);
        }
        protected StateList(IReader inReader)
            : base(inReader)
        {
            // The first callback stores the whole list; the second writes one entry at index i, so
            // the list must already hold more than i entries.
            inReader.ReadByReferences<TState>(nameof(States), this,
                l =>
                { states = l; },
                (i, r) =>
                { states[i] = r; },
                StateListPM
            );
        }
        // Copy constructors
        protected StateList(StateList<TState> inStateList)
        : this(inStateList, null)
        { }
        protected StateList(StateList<TState> inStateList, CopyingInfos inInfos)
            : base(inStateList, inInfos)
        {
            // The copy always gets a new list holding the same state objects; inInfos reaches only
            // the base, so the states themselves are not copied.
            states = (inStateList.states != null) ? new List<TState>(inStateList.states) : null;
        }

        // Set to
        public virtual bool SetTo(ISceneDocument inSceneDocument, IScene inScene, Configuration inConfiguration, bool inManageUndoRedo)
        {
            // Requires a non-null list; after Unreference or SetStates(null), states is null and
            // this loop throws.
            for(int i = 0; i < states.Count; i++)
            {
                // Each state is applied in list order with the same arguments; their results are
                // ignored and the method returns true.
                states[i].SetTo(inSceneDocument, inScene, inConfiguration, inManageUndoRedo);
            }
            return true;
        }
        
        // Similarity
        public override bool Equals(Object obj)
        {
            return this.Equals(obj as StateList<TState>);
        }
        public override int GetHashCode()
        {
            // Uses the identity hash, so the value stays fixed while the list changes.
            return RuntimeHelpers.GetHashCode(this);
        }
        public override void Unreference(bool inManageUndoRedo)
        {
            // The list is cleared before the base unreferences, with the same undo setting.
            SetStates(null, inManageUndoRedo);

            base.Unreference(inManageUndoRedo);
        }

        // Graph
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable c in base.GetReferencedItems())
            { yield return c; }
            if (states != null)
            {
                // Every state in list order, duplicates included; a null list adds nothing.
                foreach(TState e in states)
                { yield return e; }
            }
        }
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (ByReference c in base.GetByReferenceItems())
            { yield return c; }
            if (states != null)
            {
                // One ByReference per state, tagged with the list's property name and PM flag.
                foreach (TState e in states)
                { yield return new ByReference(e, nameof(States), StateListPM); }
            }
        }
        
        // Similarity
        public override bool IsSimilar(Object inOther)
        {
            StateList<TState> otherState = inOther as StateList<TState>;
            if (otherState == null)
            { return false; }
            // Editable.AreSimilar decides on the lists before the base similarity check runs.
            if (!Editable.AreSimilar(states, otherState.states))
            { return false; }
            return base.IsSimilar(otherState);
        }
        public bool Equals(StateList<TState> other)
        {
            if (other == null)
            { return false; }
            // The lists are compared with ListEquals before the base comparison.
            if (!states.ListEquals(other.states))
            { return false; }
            return base.Equals(other);
        }
        public override bool Equalise(Object inOther)
        {
            StateList<TState> otherState = inOther as StateList<TState>;
            if (otherState == null)
            { return false; }
            bool rtn = false;
            // When the states differ, the other list's states are copied here and a change is reported.
            if (!states.ListEquals(otherState.states))
            {
                // A new list is stored so the two objects never share one list instance; a null
                // list stays null, and the change records undo/redo.
                SetStates((otherState.states != null) ? new List<TState>(otherState.states) : null, true);
                rtn = true;
            }
            // The non-short-circuit | makes base.Equalise run even after the list changed.
            return rtn | base.Equalise(inOther);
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
            // Only the type is checked here; the states are left untouched and the rest goes to
            // the base.
            StateList<TState> otherState = inOther as StateList<TState>;
            if (otherState == null)
            { return false; }
            return base.Replace(otherState, inInfos);
        }
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // The callback routes any new list through SetStates with the undo flag b supplied by
            // inInfos.
            bool rtn = inInfos.Replace(this, states, inOld, inNew, (v,b) =>
                {
                    SetStates(v, b);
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
            // then list in this order.
            rtn += inWriter.WriteByReferences(nameof(States), states);
            return rtn;
        }
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Mirrors the reader constructor; both must stay in step with WriteRaw.
            inReader.ReadByReferences<TState>(nameof(States), this,
                l =>
                { states = l; },
                (i, r) =>
                { states[i] = r; },
                StateListPM
            );
        }
    }
}
