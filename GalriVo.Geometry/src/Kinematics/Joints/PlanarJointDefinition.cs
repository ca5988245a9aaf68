using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Providers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Kinematics.Joints
{
    /// <summary>
    /// A planar joint definition.
    /// </summary>
    [DataContract, KnownType("GetKnownType")]
    public class PlanarJointDefinition
        : PairJointDefinition,
          IEquatable<PlanarJointDefinition>
    {
        #region Fields

        /// <summary>
        /// This flag goes with Plane change notifications and by-reference entries, so receivers
        /// can tell a plane change from other modifications.
        /// </summary>
        private const PropertyModifications PlanePM = (PropertyModifications)1;

        /// <summary>
        /// Returned by GetTypeIdentifier to identify this type. It must stay constant and distinct
        /// from the identifiers of other known types.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("3C3405BE-1B2B-496B-983F-831BE97BE69E");

        /// <summary>
        /// Null means no plane. Every reader of this field checks for null first.
        /// </summary>
        private IPlaneProviderReference planeRef;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the plane.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public IPlaneProviderReference Plane
        {
            get { return this.planeRef; }
            // The public setter always goes through SetPlaneRef with undo/redo management on.
            set { this.SetPlaneRef(value, true); }
        }

        /// <summary>
        /// Sets the plane raw.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetPlaneRaw(IPlaneProviderReference inValue)
        {
            // Assigns directly: no change notification, no undo entry and no reference bookkeeping
            // through SetReference.
            this.planeRef = inValue;
        }

        /// <summary>
        /// Sets the plane ref.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> manage undo redo.</param>
        public void SetPlaneRef(IPlaneProviderReference inValue, Boolean inManageUndoRedo)
        {
            // SetReference gets the old and new references. The callback is the only place that
            // stores the field and raises the "Plane" change with PlanePM.
            this.SetReference(this.planeRef, inValue, v =>
                {
                    this.planeRef = v;
                    OnPropertyChanged("Plane", PlanePM);

                }, "Plane", PlanePM, inManageUndoRedo);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public PlanarJointDefinition()
        {
            this.planeRef = null;
        }

        /// <summary>
        /// Protected constructor.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected PlanarJointDefinition(IReader inReader)
            : base(inReader)
        {
            // The reader binds the reference with this instance as owner and PlanePM as its
            // modification flag, matching WriteRaw's "Plane" entry.
            this.planeRef = inReader.ReadReference<IPlaneProviderReference>("Plane", this, PlanePM);
        }

        /// <summary>
        /// Protected copy-constructor.
        /// </summary>
        /// <param name="inPlanarJointDefinition">The source.</param>
        protected PlanarJointDefinition(PlanarJointDefinition inPlanarJointDefinition)
            : this(inPlanarJointDefinition, null)
        {
            
        }

        /// <summary>
        /// Protected copy-constructor.
        /// </summary>
        /// <param name="inPlanarJointDefinition">The source.</param>
        /// <param name="inInfos">The copying informations.</param>
        protected PlanarJointDefinition(PlanarJointDefinition inPlanarJointDefinition, CopyingInfos inInfos)
            : base(inPlanarJointDefinition, inInfos)
        {
            // Without copying infos, the reference is cloned with this instance as its new owner.
            // With infos, it goes through Copy so the infos drive the copy. A null plane stays
            // null on both paths.
            if (inInfos == null)
            {
                this.planeRef = inPlanarJointDefinition.planeRef != null ? (IPlaneProviderReference)inPlanarJointDefinition.planeRef.Clone(this) : null;
            }
            else
            {
                this.planeRef = inPlanarJointDefinition.planeRef != null ? (IPlaneProviderReference)inPlanarJointDefinition.planeRef.Copy(inInfos) : null;
            }
        }

        /// <summary>
        /// Constructor from a macro-action.
        /// </summary>
        /// <param name="inDocument">The document.</param>
        /// <param name="inMacroAction">The macro-action.</param>
        protected PlanarJointDefinition(IDocument inDocument, IPlanarJointDefinitionMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
            // The identifier is resolved against the given document. If it is absent or cannot be
            // resolved, the joint starts without a plane instead of failing. Undo is off because
            // this runs during construction.
            if (inMacroAction.PlaneIdentifier != null && inMacroAction.PlaneIdentifier.TryCreateReference<IPlaneProviderReference>(inDocument, out IPlaneProviderReference planeRefAsValue))
            {
                this.SetPlaneRef(planeRefAsValue, false);
            }
            else
            {
                this.planeRef = null;
            }
        }

        #endregion

        #region Referencing Methods

        /// <summary>
        /// Getting a collection of referenced items.
        /// They will be notified when the items described by "by reference"
        /// will notify this item of some getting changed.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // The base items are yielded first, then the items the plane itself refers to.
            foreach (var item in base.GetReferencedItems())
            {
                yield return item;
            }

            if (this.planeRef != null)
            {
                foreach (var item in this.planeRef.ReferencedItems)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Getting a collection of referencing items.
        /// They will be notified when this item will notify this item of some getting changed.
        /// </summary>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (var item in base.GetByReferenceItems())
            {
                yield return item;
            }

            if (this.planeRef != null)
            {
                foreach (var item in this.planeRef.ReferencedItems)
                {
                    // Each item the plane refers to is tagged with "Plane" and PlanePM. A change
                    // in any of them then comes back to this joint as a plane modification.
                    yield return new ByReference(item, "Plane", PlanePM);
                }
            }
        }

        #endregion

        #region Object methods

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param><filterpriority>2</filterpriority>
        public override bool Equals(Object obj)
        {
            return this.Equals(obj as PlanarJointDefinition);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region Referenced/Referencing methods

        /// <summary>
        /// Unreferences this instance.
        /// This instance will not listen to changes in the former referenced entities,
        /// and will not notify any change anymore.
        /// </summary>
        /// <param name="inManageUndoRedo">if set to <c>true</c> manage the undo redo.</param>
        public override void Unreference(Boolean inManageUndoRedo)
        {
            // The plane is dropped before base unreferencing, with the same undo setting.
            this.SetPlaneRef(null, inManageUndoRedo);

            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Notify that a referenceable property was changed.
        /// </summary>
        /// <param name="inDeepPropertyChange">The property change.</param>
        /// <param name="inModifications">The modifications made.</param>
        /// <param name="inBackReference">The indirection access through properties to this object.</param>
        /// <returns>The really applied modifications.</returns>
        public override PropertyModifications NotifyReferenceableChanged(
            DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference)
        {
            // No plane-specific handling here. Every change is passed to the base unchanged.
            return base.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
        }

        #endregion

        #region ISimilar Members

        /// <summary>
        /// Determines whether this instance and another specified System.Object have identical values.
        /// </summary>
        /// <param name="inOther">The other object to compare.</param>
        /// <returns>A value indicating whether this instance and another specified System.Object are similar.</returns>
        public override Boolean IsSimilar(Object inOther)
        {
            PlanarJointDefinition other = inOther as PlanarJointDefinition;

            if (other == null) return false;

            // The planes are compared with AreSimilar before the base similarity check runs.
            if (!AreSimilar(this.planeRef, other.planeRef)) return false;
            
            return base.IsSimilar(other);
        }

        #endregion

        #region IEquatable Members

        /// <summary>
        /// Determines if this instance is equal to another object of the same type.
        /// </summary>
        /// <param name="other">The other object.</param>
        /// <returns>A value indicating whether this instance is equal to another object of the same type.</returns>
        public Boolean Equals(PlanarJointDefinition other)
        {
            if (other == null) return false;

            // Object.Equals treats two null planes as equal and a null against a non-null plane as
            // different.
            if (!Object.Equals(this.planeRef, other.planeRef)) return false;

            return base.Equals(other);
        }

        #endregion

        #region IEqualisable Members

        /// <summary>
        /// Equalise this instance to another object.
        /// </summary>
        /// <param name="inOther">The other.</param>
        /// <returns>A value indicating whether this instance had to be modified for the equalisation.</returns>
        public override Boolean Equalise(Object inOther)
        {
            PlanarJointDefinition other = inOther as PlanarJointDefinition;

            if (other == null) return false;

            Boolean modified = false;

            if (!Object.Equals(this.planeRef, other.planeRef))
            {
                // Assigns through the property, so the change is recorded for undo and raises the
                // Plane notification.
                this.Plane = other.planeRef;
                modified = true;
            }
            
            // The non-short-circuit | makes base Equalise run even when the plane already changed.
            return modified | base.Equalise(inOther);
        }

        #endregion

        #region [static] method KnownType

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        
        #endregion

        #region IKnownObject Members

        /// <summary>
        /// Gets the identifier of the instance type.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the instanciate known object delegate.
        /// </summary>
        /// <returns>The delegate.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new PlanarJointDefinition();
        }

        /// <summary>
        /// Gets the instanciate with reader known object delegate.
        /// </summary>
        /// <returns>The delegate.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new PlanarJointDefinition(reader);
        }

        /// <summary>
        /// Gets known types.
        /// </summary>
        /// <returns>
        /// All known types.
        /// </returns>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(PlanarJointDefinition) };
        }

        #endregion

        #region IReplaceable Members

        /// <summary>
        /// Replaces current instance by another object.
        /// </summary>
        /// <param name="inOther">The other object.</param>
        /// <param name="inInfos">The replacing informations.</param>
        /// <returns>
        /// A value indicating whether the replacement is done.
        /// </returns>
        public override Boolean Replace(Object inOther, ReplacingInfos inInfos)
        {
            PlanarJointDefinition otherAsBase = inOther as PlanarJointDefinition;

            if (otherAsBase == null) return false;

            Boolean modified = false;
            
            // With no plane of its own, nothing is replaced here. The other joint's plane is not
            // adopted.
            if (this.planeRef != null)
            {
                modified |= this.planeRef.Replace(otherAsBase.planeRef, inInfos);
            }
            
            // The | operator ensures base Replace always runs.
            return modified | base.Replace(otherAsBase, inInfos);
        }

        #endregion

        #region ILocalizable Members

        /// <summary>
        /// Gets the localized class name.
        /// </summary>
        public static String LocalizedClassName
        {
            get
            {
                return Properties.Resources.PlanarJointDefinition_PlanarJointDefinition;
            }
        }

        /// <summary>
        /// Gets the name of the localized.
        /// </summary>
        protected override string GetLocalizedName()
        {
            return LocalizedClassName;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Returns a cloned instance of the same type and same value.
        /// </summary>
        /// <returns>
        /// The clone instance.
        /// </returns>
        public override Object Clone()
        {
            // Clone takes the null-infos path, so the plane reference is cloned rather than
            // copied.
            return new PlanarJointDefinition(this);
        }

        #endregion

        #region ICopyable Members

        /// <summary>
        /// Returns a copy of the instance.
        /// </summary>
        /// <param name="inInfos">The copying informations.</param>
        /// <returns>
        /// The copy instance.
        /// </returns>
        public override Object Copy(CopyingInfos inInfos)
        {
            return new PlanarJointDefinition(this, inInfos);
        }

        #endregion

        #region Writable methods

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="inWriter">The writer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            long nb = base.WriteRaw(inWriter);

            // The base fields are written first. The reader constructor and ReadRaw read "Plane"
            // after the base fields in the same order.
            nb += inWriter.WriteReference("Plane", this.planeRef);

            return nb;
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            
            this.planeRef = inReader.ReadReference<IPlaneProviderReference>("Plane", this, PlanePM);
        }

        #endregion
    }
}
