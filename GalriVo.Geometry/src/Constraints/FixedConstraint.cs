using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

#pragma warning disable 1591

namespace GalriVo.Geometry.Constraints
{
    /// <summary>
    /// This class defines a fixed constraint.
    /// </summary>
    [DataContract]
    [KnownType(@"GetKnownType")]
    [DebuggerDisplay("FixedConstraint {ToString()}")]
    public class FixedConstraint : Constraint, IFixedConstraint, IEquatable<FixedConstraint>
    {
        /// <summary>
        /// The type identifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(@"0AA9E65F-E0B5-4E2D-9001-9F3DFE0C5899");

        /// <summary>
        /// The fixed rigid group property modifications.
        /// </summary>
        private const PropertyModifications FixedRigidGroupPM = PropertyModifications.Specific01;

        /// <summary>
        /// The fixed rigid group reference.
        /// </summary>
        private IConstrainable fixedRigidGroupRef;

        /// <inheritdoc />
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public IConstrainable FixedRigidGroup
        {
            get
            {
                // Reads the field directly, so it can be null until a group is assigned, loaded or
                // resolved.
                return fixedRigidGroupRef;
            }

            set
            {
                // The public setter always records undo/redo; internal callers that must not
                // record it use SetFixedRigidGroup with false.
                this.SetFixedRigidGroup(value, true);
            }
        }

        /// <inheritdoc />
        public void SetFixedRigidGroup(IConstrainable inValue, bool inManageUndoRedo)
        {
            // SetByReference receives the old value, so the change can be undone under the
            // FixedRigidGroup name and its Specific01 modification flag.
            this.SetByReference(fixedRigidGroupRef, inValue, v =>
            {
                fixedRigidGroupRef = v;
                // The notification is raised inside the setter delegate, so undo and redo replay
                // it along with the assignment.
                this.OnPropertyChanged(@"FixedRigidGroup", FixedRigidGroupPM);
            }, @"FixedRigidGroup", FixedRigidGroupPM, inManageUndoRedo);
        }

        /// <summary>
        /// Gets or sets a fixed rigid group identifier.
        /// </summary>
        /// <seealso cref="FixedRigidGroup" />
        [DataMember]
        public int FixedRigidGroupId
        {
            get
            {
                // -1 stands for "no group". Saved data has no group exactly when this returns -1.
                return fixedRigidGroupRef == null ? -1 : fixedRigidGroupRef.RefId;
            }

            set
            {
                // Only the identifier is serialized through the data contract. The reference is
                // resolved from it, so it is valid only once the referenced item can be looked up.
                ResolveReference(value, fixedRigidGroupRef, r => fixedRigidGroupRef = (IConstrainable)r, @"FixedRigidGroup", FixedRigidGroupPM);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FixedConstraint" /> class.
        /// </summary>
        public FixedConstraint()
        {
            // Set default values
            fixedRigidGroupRef = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FixedConstraint" /> class.
        /// </summary>
        /// <param name="inFixedRigidGroup">A fixed rigid group.</param>
        public FixedConstraint(IConstrainable inFixedRigidGroup)
        {
            // The field is assigned directly, with no undo entry and no change notification,
            // because the object is still being built.
            fixedRigidGroupRef = inFixedRigidGroup;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FixedConstraint" />
        /// class. This constructor is used during deserialization.
        /// </summary>
        /// <param name="inReader">The reader to use.</param>
        protected FixedConstraint(IReader inReader)
            : base(inReader)
        {
            // The deserialization constructor and ReadRaw must read the same key as WriteRaw
            // writes, or saved files will not reload.
            inReader.ReadByReference<IConstrainable>(@"FixedRigidGroup", this, r => fixedRigidGroupRef = r, FixedRigidGroupPM);
        }

        /// <summary>
        /// The copy constructor.
        /// </summary>
        /// <param name="inFixedConstraint"> The fixed constraint to copy from.</param>
        public FixedConstraint(FixedConstraint inFixedConstraint)
            : this(inFixedConstraint, null)
        {
        }

        /// <summary>
        /// The copy constructor.
        /// </summary>
        /// <param name="inFixedConstraint"> The fixed constraint to copy from.</param>
        /// <param name="inInfos"> The copying infos.</param>
        public FixedConstraint(FixedConstraint inFixedConstraint, CopyingInfos inInfos)
            : base(inFixedConstraint, inInfos)
        {
            // A plain clone (inInfos null) shares the same group instance. A copy with infos maps
            // the group through inInfos.Copy, so a copied assembly points at its own copied parts.
            fixedRigidGroupRef = inInfos == null || inFixedConstraint.fixedRigidGroupRef == null ? inFixedConstraint.fixedRigidGroupRef : inInfos.Copy(inFixedConstraint.fixedRigidGroupRef);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FixedConstraint"/> class using a document and a macro action..
        /// </summary>
        /// <param name="inDocument">A document.</param>
        /// <param name="inMacroAction">A macro action.</param>
        public FixedConstraint(IDocument inDocument, IFixedConstraintMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
            // If the identifier does not resolve in this document, the group is left null rather
            // than throwing.
            if (inDocument.TryGetByIdentifier(inMacroAction.FixedRigidGroupIdentifier, out IConstrainable fixedRigidGroup))
            {
                // Undo is not recorded here, because building the constraint from a macro action
                // is not a user edit.
                this.SetFixedRigidGroup(fixedRigidGroup, false);
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" /> is equal
        /// to this instance.
        /// </summary>
        /// <param name="obj">
        /// The <see cref="object" /> to compare with this instance.
        /// </param>
        /// <returns>
        /// <c> true </c> if the specified <see cref="object" /> is equal to this
        /// instance; otherwise, <c> false </c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Any object that is not a FixedConstraint, including null, compares unequal.
            return this.Equals(obj as FixedConstraint);
        }

        /// <summary>
        /// Returns an integer that can be used to hash this class.
        /// </summary>
        /// <returns>
        /// An <c> integer </c> that can be used to hash this class.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash is taken from object identity, not from the compared fields. Equal
            // instances can therefore hash differently, so value-equal constraints must not be
            // relied on as distinct dictionary or set keys.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <inheritdoc />
        public override void Unreference(bool inManageUndoRedo)
        {
            // The group is cleared before the base unreferences its own links, so the whole
            // detachment goes into the same undo scope.
            this.SetFixedRigidGroup(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// <inheritdoc />
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (var editable in base.GetReferencedItems())
            {
                yield return editable;
            }

            // A missing group yields nothing rather than a null entry.
            if (fixedRigidGroupRef != null)
            {
                yield return fixedRigidGroupRef;
            }
        }

        /// <inheritdoc />
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (var byReference in base.GetByReferenceItems())
            {
                yield return byReference;
            }

            if (fixedRigidGroupRef != null)
            {
                // The name and modification flag must match those used in SetFixedRigidGroup, so
                // reference tracking and undo refer to the same property.
                yield return new ByReference(fixedRigidGroupRef, @"FixedRigidGroup", FixedRigidGroupPM);
            }
        }

        /// <inheritdoc />
        public override IReference SourceReference => null;

        /// <inheritdoc />
        public override IReference DestinationReference => null;

        /// <inheritdoc />
        public override IReferenceable SourceConstraint => fixedRigidGroupRef;

        /// <inheritdoc />
        public override IReferenceable DestinationConstraint => null;

        /// <inheritdoc />
        public override bool AddToMechanism(Body inFirstBody, Body inSecondBody, Mechanism ioMechanism)
        {
            // Without a body there is nothing to pin, so the constraint reports that it was not
            // added.
            if (inFirstBody == null)
            {
                return false;
            }

            // A fixed constraint adds no joint; it only marks the first body as immovable. The
            // second body is ignored.
            inFirstBody.IsFixed = true;
            return true;
        }

        /// <inheritdoc />
        public override IConstraintMacroAction CreateMacroAction(IPositionableSceneObject inPositionableSceneObject)
        {
            return new FixedConstraintMacroAction(this, inPositionableSceneObject);
        }

        /// <inheritdoc />
        public override bool IsSimilar(object inOther)
        {
            var other = inOther as FixedConstraint;
            if (other == null)
            {
                return false;
            }

            // Similarity compares the groups structurally, whereas Equals requires the very same
            // instance.
            if (!Editable.AreSimilar(fixedRigidGroupRef, other.fixedRigidGroupRef))
            {
                return false;
            }

            return base.IsSimilar(other);
        }

        /// <summary>
        /// Determines whether the specified <see cref="FixedConstraint" /> is equal
        /// to this instance.
        /// </summary>
        /// <param name="other">
        /// The <see cref="FixedConstraint" /> to compare with this instance.
        /// </param>
        /// <returns>
        /// <c> true </c> if the specified <see cref="FixedConstraint" /> is equal to this
        /// instance; otherwise, <c> false </c>.
        /// </returns>
        public bool Equals(FixedConstraint other)
        {
            if (other == null)
            {
                return false;
            }

            // Group identity is compared by reference, not by content.
            if (!ReferenceEquals(fixedRigidGroupRef, other.fixedRigidGroupRef))
            {
                return false;
            }

            return base.Equals(other);
        }

        /// <inheritdoc />
        public override bool Equalise(object inOther)
        {
            var other = inOther as FixedConstraint;
            if (other == null)
            {
                return false;
            }

            var result = false;

            if (!ReferenceEquals(fixedRigidGroupRef, other.fixedRigidGroupRef))
            {
                // This goes through the public setter, so the change is recorded for undo.
                this.FixedRigidGroup = other.fixedRigidGroupRef;
                result = true;
            }

            // A non-short-circuit OR is used so the base fields are equalised even when this level
            // already changed something.
            return result | base.Equalise(inOther);
        }

        /// <summary>
        /// Gets the known type.
        /// </summary>
        /// <returns>
        /// An <see cref="IEnumerable{T}"/> containing the known types.
        /// </returns>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // This is resolved at contract time through the current application context, so that
            // context must be initialised before serialization.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <inheritdoc/>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <inheritdoc/>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new FixedConstraint();
        }

        /// <inheritdoc/>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new FixedConstraint(reader);
        }

        /// <inheritdoc/>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(FixedConstraint) };
        }

        /// <inheritdoc/>
        public override object Clone()
        {
            return new FixedConstraint(this);
        }

        /// <inheritdoc/>
        public override object Copy(CopyingInfos inInfos)
        {
            return new FixedConstraint(this, inInfos);
        }

        /// <inheritdoc/>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            // Only a FixedConstraint can replace this one. The group itself is left for
            // ReplaceReference to handle.
            if (!(inOther is FixedConstraint other))
            {
                return false;
            }

            return base.Replace(other, inInfos);
        }

        /// <inheritdoc/>
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // inInfos decides whether the group matches the old reference and applies the new one,
            // passing its own undo flag.
            var result = inInfos.Replace(this, fixedRigidGroupRef, inOld, inNew, (v, b) => this.SetFixedRigidGroup(v, b));
            return result | base.ReplaceReference(inOld, inNew, inInfos);
        }

        /// <inheritdoc/>
        protected override long WriteRaw(IWriter inWriter)
        {
            var size = base.WriteRaw(inWriter);

            // The group is written after the base data; ReadRaw must read it back in the same
            // order.
            size += inWriter.WriteByReference(@"FixedRigidGroup", fixedRigidGroupRef);

            return size;
        }

        /// <inheritdoc/>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            inReader.ReadByReference<IConstrainable>(@"FixedRigidGroup", this, r => fixedRigidGroupRef = r, FixedRigidGroupPM);
        }
    }
}
