/*
 * Holds the two rigid groups that a pair joint connects, on top of the state kept by
 * JointDefinition, and ties them into the editing framework. Each group has three setters: the
 * public property with undo handling on, a Ref setter where the caller chooses undo handling, and
 * a Raw setter that only assigns the field. The groups are written and read as by-reference
 * entries after the base data, copied or shared by the copy constructor, and resolved by
 * identifier when built from a macro action. Equals compares them with object.Equals, while
 * IsSimilar uses Editable.AreSimilar.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Kinematics.Joints
{
    /// <summary>
    /// The KnownType attribute names the static GetKnownType method, so the data contract
    /// serializer accepts any type the known-object factory returns wherever this class appears.
    /// </summary>
    [DataContract, KnownType("GetKnownType")]
    public abstract class PairJointDefinition : JointDefinition, IEquatable<PairJointDefinition>
    {
        /// <summary>
        /// Both groups are reported as plain value modifications, both in change notifications and
        /// when read back by reference.
        /// </summary>
        private const PropertyModifications FirstRigidGroupPM = PropertyModifications.Value;
        private const PropertyModifications SecondRigidGroupPM = PropertyModifications.Value;

        /// <summary>
        /// Either group may be null: every member below checks for null before using it.
        /// </summary>
        private RigidGroupDefinition firstRigidGroup;
        private RigidGroupDefinition secondRigidGroup;

        /// <summary>
        /// Kept out of data contract serialization; the group is stored only through WriteRaw and
        /// ReadRaw as a reference.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public RigidGroupDefinition FirstRigidGroup
        {
            get => firstRigidGroup;
            set => SetFirstRigidGroupRef(value, true);
        }

        /// <summary>
        /// Only assigns the field: no change notification and no undo entry.
        /// </summary>
        public void SetFirstRigidGroupRaw(RigidGroupDefinition inValue)
        {
            firstRigidGroup = inValue;
        }

        /// <summary>
        /// SetByReference receives the old and new group plus a callback that assigns the field and
        /// then raises the change event for FirstRigidGroup; inManageUndoRedo is passed through
        /// unchanged.
        /// </summary>
        public void SetFirstRigidGroupRef(RigidGroupDefinition inValue, bool inManageUndoRedo)
        {
            SetByReference(firstRigidGroup, inValue, v => { firstRigidGroup = v; OnPropertyChanged(nameof(FirstRigidGroup), FirstRigidGroupPM); }, nameof(FirstRigidGroup), FirstRigidGroupPM, inManageUndoRedo);
        }

        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public RigidGroupDefinition SecondRigidGroup
        {
            get => secondRigidGroup;
            set => SetSecondRigidGroupRef(value, true);
        }

        public void SetSecondRigidGroupRaw(RigidGroupDefinition inValue)
        {
            secondRigidGroup = inValue;
        }

        public void SetSecondRigidGroupRef(RigidGroupDefinition inValue, bool inManageUndoRedo)
        {
            SetByReference(secondRigidGroup, inValue, v => { secondRigidGroup = v; OnPropertyChanged(nameof(SecondRigidGroup), SecondRigidGroupPM); }, nameof(SecondRigidGroup), SecondRigidGroupPM, inManageUndoRedo);
        }

        /// <summary>
        /// Both groups start unset and must be assigned before the joint links anything.
        /// </summary>
        protected PairJointDefinition()
        {
            firstRigidGroup = null;
            secondRigidGroup = null;
        }

        /// <summary>
        /// Reads the base data first, then the two groups under the names WriteRaw uses; the
        /// callbacks assign the fields directly, so loading raises no change events.
        /// </summary>
        protected PairJointDefinition(IReader inReader) : base(inReader)
        {
            inReader.ReadByReference<RigidGroupDefinition>(nameof(FirstRigidGroup), this, r => firstRigidGroup = r, FirstRigidGroupPM);
            inReader.ReadByReference<RigidGroupDefinition>(nameof(SecondRigidGroup), this, r => secondRigidGroup = r, SecondRigidGroupPM);
        }

        protected PairJointDefinition(PairJointDefinition inConstraint) : this(inConstraint, null) { }

        /// <summary>
        /// With CopyingInfos each group goes through inInfos.Copy; without it, the new joint shares
        /// the same group instances as the source.
        /// </summary>
        protected PairJointDefinition(PairJointDefinition inConstraint, CopyingInfos inInfos) : base(inConstraint, inInfos)
        {
            if (inInfos is not null)
            {
                this.firstRigidGroup = (inConstraint.firstRigidGroup is not null) ? inInfos.Copy(inConstraint.firstRigidGroup) : null;
                this.secondRigidGroup = (inConstraint.secondRigidGroup is not null) ? inInfos.Copy(inConstraint.secondRigidGroup) : null;
            }
            else
            {
                this.firstRigidGroup = (inConstraint.firstRigidGroup is not null) ? inConstraint.firstRigidGroup : null;
                this.secondRigidGroup = (inConstraint.secondRigidGroup is not null) ? inConstraint.secondRigidGroup : null;
            }
        }

        /// <summary>
        /// A group identifier that the document cannot resolve leaves that group null; resolved
        /// groups are set with undo handling off, since this is construction.
        /// </summary>
        protected PairJointDefinition(IDocument inDocument, IPairJointDefinitionMacroAction inMacroAction) : base(inDocument, inMacroAction)
        {
            if (inDocument.TryGetByIdentifier(inMacroAction.FirstRigidGroupIdentifier, out RigidGroupDefinition l_RigidGroupDefinition))
            {
                SetFirstRigidGroupRef(l_RigidGroupDefinition, false);
            }
            if (inDocument.TryGetByIdentifier(inMacroAction.SecondRigidGroupIdentifier, out l_RigidGroupDefinition))
            {
                SetSecondRigidGroupRef(l_RigidGroupDefinition, false);
            }
        }

        /// <summary>
        /// Yields the base items first, then the ReferencedItems of each non-null group, first
        /// group before second.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable l_Item in base.GetReferencedItems())
            {
                yield return l_Item;
            }
            if (this.firstRigidGroup is not null)
            {
                foreach (IEditable l_Item in this.firstRigidGroup.ReferencedItems)
                {
                    yield return l_Item;
                }
            }
            if (this.secondRigidGroup is not null)
            {
                foreach (IEditable l_Item in this.secondRigidGroup.ReferencedItems)
                {
                    yield return l_Item;
                }
            }
        }

        /// <summary>
        /// Wraps each item from a group in a ByReference tagged with the property it came from, so
        /// a change to that item can be traced back to FirstRigidGroup or SecondRigidGroup.
        /// </summary>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (ByReference l_ByReference in base.GetByReferenceItems())
            {
                yield return l_ByReference;
            }
            if (this.firstRigidGroup is not null)
            {
                foreach (IEditable l_Item in this.firstRigidGroup.ReferencedItems)
                {
                    yield return new ByReference(l_Item, nameof(this.FirstRigidGroup), PropertyModifications.Value);
                }
            }
            if (this.secondRigidGroup is not null)
            {
                foreach (IEditable l_Item in this.secondRigidGroup.ReferencedItems)
                {
                    yield return new ByReference(l_Item, nameof(this.SecondRigidGroup), PropertyModifications.Value);
                }
            }
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as PairJointDefinition);
        }

        /// <summary>
        /// The hash comes from object identity, not from the compared fields.
        /// </summary>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Clears both groups through the Ref setters, so with inManageUndoRedo true the clearing
        /// can be undone, and only then lets the base class unreference.
        /// </summary>
        public override void Unreference(bool inManageUndoRedo)
        {
            SetFirstRigidGroupRef(null, inManageUndoRedo);
            SetSecondRigidGroupRef(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Adds nothing of its own and returns whatever the base class decides.
        /// </summary>
        public override PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference)
        {
            return base.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
        }

        /// <summary>
        /// Fails on the first group mismatch before asking the base class.
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            if (!(inOther is PairJointDefinition l_Other))
            {
                return false;
            }
            if (!Editable.AreSimilar(this.firstRigidGroup, l_Other.firstRigidGroup))
            {
                return false;
            }
            if (!Editable.AreSimilar(this.secondRigidGroup, l_Other.secondRigidGroup))
            {
                return false;
            }
            return base.IsSimilar(l_Other);
        }

        /// <summary>
        /// Null returns false; groups are compared with object.Equals, and only when both match is
        /// the base comparison consulted.
        /// </summary>
        public bool Equals(PairJointDefinition other)
        {
            if (other is null)
            {
                return false;
            }
            if (!object.Equals(this.firstRigidGroup, other.firstRigidGroup))
            {
                return false;
            }
            if (!object.Equals(this.secondRigidGroup, other.secondRigidGroup))
            {
                return false;
            }
            return base.Equals(other);
        }

        /// <summary>
        /// Differing groups are assigned through the public properties, so each change uses undo
        /// handling and notifies. The non-short-circuit | makes base.Equalise run even when
        /// something here already changed.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            if (!(inOther is PairJointDefinition l_Other))
            {
                return false;
            }

            bool l_IsModified = false;
            if (!object.Equals(this.firstRigidGroup, l_Other.firstRigidGroup))
            {
                this.FirstRigidGroup = l_Other.firstRigidGroup;
                l_IsModified = true;
            }
            if (!object.Equals(this.secondRigidGroup, l_Other.secondRigidGroup))
            {
                this.SecondRigidGroup = l_Other.secondRigidGroup;
                l_IsModified = true;
            }
            return l_IsModified | base.Equalise(inOther);
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Reports only this class itself; the static GetKnownType is the method that returns every
        /// factory type.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(PairJointDefinition) };
        }

        /// <summary>
        /// Each non-null group is told to replace itself from the other joint's matching group,
        /// which may be null. A null group here is skipped, and base.Replace always runs because of
        /// the single |.
        /// </summary>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            if (!(inOther is PairJointDefinition l_Other))
            {
                return false;
            }
            bool l_IsModified = false;
            if (this.firstRigidGroup is not null)
            {
                l_IsModified |= this.firstRigidGroup.Replace(l_Other.firstRigidGroup, inInfos);
            }
            if (this.secondRigidGroup is not null)
            {
                l_IsModified |= this.secondRigidGroup.Replace(l_Other.secondRigidGroup, inInfos);
            }
            return l_IsModified | base.Replace(l_Other, inInfos);
        }

        /// <summary>
        /// Returns the byte total of the base data plus both reference entries; the order must stay
        /// in step with ReadRaw and the reading constructor.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long l_Size = base.WriteRaw(inWriter);
            l_Size += inWriter.WriteByReference(nameof(FirstRigidGroup), firstRigidGroup);
            l_Size += inWriter.WriteByReference(nameof(SecondRigidGroup), secondRigidGroup);

            return l_Size;
        }

        /// <summary>
        /// Mirrors WriteRaw: base data first, then FirstRigidGroup, then SecondRigidGroup.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            inReader.ReadByReference<RigidGroupDefinition>(nameof(FirstRigidGroup), this, r => firstRigidGroup = r, FirstRigidGroupPM);
            inReader.ReadByReference<RigidGroupDefinition>(nameof(SecondRigidGroup), this, r => secondRigidGroup = r, SecondRigidGroupPM);
        }
    }
}
