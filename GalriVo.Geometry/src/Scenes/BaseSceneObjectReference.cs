/*
 * Holds a single scene-object target for a reference and routes every change of it into one field.
 * SetTarget goes through SetByReference with optional undo/redo handling, while SetTargetRaw only
 * updates back references. The reading, copying, equalising and replacing members all write that
 * same field. Equality and hashing use the target's identity alone, while IsSimilar and Equalise
 * also defer to the base reference. Serialization writes base data before the target by reference
 * and reads them back in the same order, and layer queries and the owner are forwarded to the
 * target.
 */
namespace GalriVo.Geometry.Scenes
{
    using GalriVo.Base.Actions;
    using GalriVo.Base.Attributes;
    using GalriVo.Base.Context;
    using GalriVo.Base.Editables;
    using GalriVo.Base.RW.Serializers;
    using GalriVo.Base.Types;
    using GalriVo.Geometry.Layers;
    using GalriVo.Geometry.Providers;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a base reference in a <see cref="ISceneObject"/>.
    /// </summary>
    /// <remarks>
    /// This class should be inherited.
    /// </remarks>
    [DataContract, KnownType("GetKnownType")]
    public abstract class BaseSceneObjectReference<TSceneObject> : Reference, IEquatable<BaseSceneObjectReference<TSceneObject>>
        where TSceneObject : class, ISceneObject
    {
        /// <summary>
        /// The only state added here; null means the reference points at nothing, and everything
        /// from equality to layer lookups reads this field.
        /// </summary>
        private TSceneObject target;

        /// <summary>
        /// The property setter always asks for undo/redo handling; callers that must not record an
        /// undo step use SetTarget with false or SetTargetRaw instead.
        /// </summary>
        [IgnoreEntityFramework, IgnoreDataMember]
        public TSceneObject Target
        {
            get { return target; }
            set { SetTarget(value, true); }
        }

        /// <summary>
        /// Set the target.
        /// </summary>
        /// <param name="inValue">The proposed target.</param>
        /// <param name="inManageUndoRedo">Indicates if the methods has to manage undo or redo.</param>
        public void SetTarget(TSceneObject inValue, bool inManageUndoRedo)
        {
            // The old and new targets, the assignment lambda, the property name and the undo flag
            // all go to SetByReference. The field and the Target change notification are updated
            // only inside the lambda, so whether and when they run is up to that call.
            SetByReference<TSceneObject>(target, inValue, (v) =>
            {
                target = v;
                OnPropertyChanged("Target");
            }, "Target", inManageUndoRedo);
        }

        /// <summary>
        /// Set the target.
        /// </summary>
        /// <param name="inValue">The proposed target.</param>
        public void SetTargetRaw(TSceneObject inValue)
        {
            // Back references are moved from the old target to the new one before the field is
            // overwritten, because the old value is lost afterwards; no property change is raised
            // on this path.
            ModifyBackReferencesRaw(target, inValue, "Target");
            target = inValue;
        }

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseSceneObjectReference{TSceneObject}"/> class.
        /// </summary>
        protected BaseSceneObjectReference()
        {
            target = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseSceneObjectReference{TSceneObject}"/> class.
        /// </summary>
        /// <param name="inSceneObject">The scene object.</param>
        protected BaseSceneObjectReference(TSceneObject inSceneObject)
        {
            target = inSceneObject;
        }

        #region RW

        /// <summary>
        /// Initialize a new instance of the <see cref="BaseSceneObjectReference{TSceneObject}"/> class.
        /// </summary>
        /// <param name="inReader">Reading context.</param>
        protected BaseSceneObjectReference(IReader inReader)
            : base(inReader)
        {
            // The target arrives through the callback rather than as a return value, with the
            // editable and the ReferenceModifications collection passed along to the reader.
            inReader.ReadByReference<TSceneObject>("Target", Editable, (r) => { target = r; }, ReferenceModifications);
        }

        #endregion RW

        #region Copy

        protected BaseSceneObjectReference(BaseSceneObjectReference<TSceneObject> inSceneObjectReference)
            : base(inSceneObjectReference)
        {
            // Copies only the target pointer, so the copy and the source share one scene object.
            target = inSceneObjectReference.target;
        }

        public BaseSceneObjectReference(BaseSceneObjectReference<TSceneObject> inSceneObjectReference, CopyingInfos inInfos)
            : base(inSceneObjectReference, inInfos)
        {
            // With copy infos and a non-null target, the target is mapped through inInfos.Copy:
            // copying a reference to object A with infos yields whatever Copy returns for A.
            // Passing null infos or having a null target keeps the source's target as is.
            target = (inInfos != null && inSceneObjectReference.target != null) ? inInfos.Copy(inSceneObjectReference.target) : inSceneObjectReference.target;
        }

        #endregion Copy

        #endregion Constructor

        #region Methods.Object

        public override bool Equals(object obj)
        {
            return Equals(obj as BaseSceneObjectReference<TSceneObject>);
        }

        public override int GetHashCode()
        {
            // Hashes the target's identity, which matches Equals comparing targets by reference; a
            // null target hashes to 0.
            return RuntimeHelpers.GetHashCode(target);
        }

        #endregion Methods.Object

        protected override string GetReferenceDescription()
        {
            // Goes through the Target property and calls into it, so it requires a non-null
            // target.
            return Target.GetTreeText();
        }

        #region IReference

        /// <summary>
        /// Gets the identifiable contained in this reference.
        /// </summary>
        /// <value>
        /// The identifiable contained in this reference.
        /// </value>
        public IIdentifiable Identifiable
        {
            get { return Target; }
        }

        /// <summary>
        /// Gets the target.
        /// </summary>
        /// <returns></returns>
        public override IReferenceable GetTarget()
        {
            return target;
        }

        /// <summary>
        /// Creates the identifier.
        /// </summary>
        /// <returns></returns>
        public override IReferenceableIdentifier CreateIdentifier()
        {
            // A new identifier is built from the current target on each call.
            return new SceneObjectIdentifier(target);
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <returns></returns>
        public override string GetTitle()
        {
            // Title and description both come from the same tree text of the target.
            return GetReferenceDescription();
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <returns></returns>
        public override string GetDescription()
        {
            return GetReferenceDescription();
        }

        /// <summary>
        /// Gets the items this editable references.
        /// </summary>
        /// <returns>The items this editable references.</returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Base items are yielded first, then the target when it is set, so a null target adds
            // nothing.
            foreach (IEditable editable in base.GetReferencedItems())
            {
                yield return editable;
            }
            if (target != null)
            {
                yield return target;
            }
        }

        /// <summary>
        /// Determines whether the specified instance is similar to this reference.
        /// </summary>
        /// <param name="inOther">The other instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified instance is similar to this reference; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsSimilar(object inOther)
        {
            BaseSceneObjectReference<TSceneObject> other = inOther as BaseSceneObjectReference<TSceneObject>;
            if (other == null)
            {
                return false;
            }

            // Targets are compared by reference, since TSceneObject is only constrained to be a
            // class; differing targets fail before the base comparison runs.
            if (target != other.target)
            {
                return false;
            }

            return base.IsSimilar(other);
        }

        #endregion IReference

        #region Methods.IEquatable<BaseSceneObjectReference<TComponent>>

        /// <summary>
        /// Unlike IsSimilar, equality looks only at the target and ignores base state, so two
        /// references to the same object with different base data are equal.
        /// </summary>
        public bool Equals(BaseSceneObjectReference<TSceneObject> other)
        {
            if (other == null)
            {
                return false;
            }

            if (target != other.target)
            {
                return false;
            }

            return true;
        }

        #endregion Methods.IEquatable<BaseSceneObjectReference<TComponent>>

        #region Methods.IUpdatable

        public override bool Equalise(object inOther)
        {
            BaseSceneObjectReference<TSceneObject> other = inOther as BaseSceneObjectReference<TSceneObject>;
            if (other == null)
            {
                return false;
            }

            bool modified = false;

            if (target != other.target)
            {
                // Assigning through the property goes through SetTarget with undo/redo handling
                // enabled.
                Target = other.target;
                modified = true;
            }

            // The non-short-circuit |= makes the base equalisation run even when the target
            // already changed; the result is true if either part modified anything.
            modified |= base.Equalise(inOther);

            return modified;
        }

        #endregion Methods.IUpdatable

        #region Methods.IKnownObject

        /// <summary>
        /// Reached only by name through the KnownType attribute on the class; it returns every type
        /// the current application context's known-object factory lists.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Type[] GetKnownTypes()
        {
            // Lists just this closed generic type.
            return new Type[] { typeof(BaseSceneObjectReference<TSceneObject>) };
        }

        #endregion Methods.IKnownObject

        #region Methods.IReplaceable

        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            BaseSceneObjectReference<TSceneObject> other = inOther as BaseSceneObjectReference<TSceneObject>;
            if (other == null)
            {
                return false;
            }

            // Rejects objects of another reference type, then leaves the replacement to the base.
            return base.Replace(other, inInfos);
        }

        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // The setter lambda hands both the value and the flag chosen by inInfos to SetTarget.
            // The single | makes base.ReplaceReference run even when this target was already
            // replaced.
            bool replaced = inInfos.Replace(this, target, inOld, inNew, (v, b) => SetTarget(v, b));
            return replaced | base.ReplaceReference(inOld, inNew, inInfos);
        }

        #endregion Methods.IReplaceable

        #region Methods.IWritableRaw

        protected override long WriteRaw(IWriter inWriter)
        {
            // Base data is written first and the target after it. ReadRaw reads in that same
            // order, so the two must change together, and the returned size is the sum of both
            // writes.
            long writingSize = base.WriteRaw(inWriter);
            writingSize += inWriter.WriteByReference("Target", target);

            return writingSize;
        }

        #endregion Methods.IWritableRaw

        #region Methods.IReadableRaw

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            inReader.ReadByReference<TSceneObject>("Target", Editable, (r) => { target = r; }, ReferenceModifications);
        }

        #endregion Methods.IReadableRaw

        #region ISceneObjectReference

        public virtual ProviderReferenceType ReferenceType
        {
            get { return ProviderReferenceType.SceneObject; }
        }

        public virtual ISceneObject Owner
        {
            get { return target; }
        }

        public ILayerRefProvider LayerRefProvider
        {
            get { return target; }
        }

        public bool HasLayer()
        {
            // A null target reports no layer rather than throwing.
            return target != null ? target.HasLayer() : false;
        }

        public Layer GetLayer()
        {
            // Unlike HasLayer, this calls into the target directly and so requires a non-null
            // target.
            return target.GetLayer();
        }

        #endregion ISceneObjectReference
    }
}
