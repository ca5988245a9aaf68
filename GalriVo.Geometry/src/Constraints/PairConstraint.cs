using GalriVo.Base.Editables;
using GalriVo.Geometry.Mechanisms;

namespace GalriVo.Geometry.Constraints
{
    /// <summary>
    /// Define an abstract geometric constraints that have two references and that define also a destination owner.
    /// </summary>
    /// <typeparam name="TSource">The source type.</typeparam>
    /// <typeparam name="TDestination">The destination type.</typeparam>
    [System.Runtime.Serialization.DataContract]
    [System.Runtime.Serialization.KnownType("GetKnownType")]
    public abstract class PairConstraint<TSource, TDestination> : Constraint, IPairConstraint, System.IEquatable<PairConstraint<TSource, TDestination>>
        where TSource : class, GalriVo.Base.Editables.IReference
        where TDestination : class, GalriVo.Base.Editables.IReference
    {
        #region Private attributes

        private const GalriVo.Base.Editables.PropertyModifications SourcePM = GalriVo.Base.Editables.PropertyModifications.Reference;
        private const GalriVo.Base.Editables.PropertyModifications DestinationPM = GalriVo.Base.Editables.PropertyModifications.Reference;
        private const GalriVo.Base.Editables.PropertyModifications DestinationOwnerPM = GalriVo.Base.Editables.PropertyModifications.Value;
        private const GalriVo.Base.Editables.PropertyModifications IsReversedPM = GalriVo.Base.Editables.PropertyModifications.Reference;

        private TSource sourceRef;
        private TDestination destinationRef;
        private bool isReversed;
        private IConstrainable destinationOwnerRef;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets a value indicating whether source is valid or not valid.
        /// </summary>
        /// <value>
        /// <c>true</c> if source is valid; otherwise, <c>false</c>.
        /// </value>
        public abstract bool HasSourceValid { get; }

        /// <summary>
        /// Gets a value indicating whether destination is valid or not valid.
        /// </summary>
        /// <value>
        /// <c>true</c> if destination is valid; otherwise, <c>false</c>.
        /// </value>
        public abstract bool HasDestinationValid { get; }

        /// <summary>
        /// Gets or sets the source element that is constrained.
        /// </summary>
        [GalriVo.Base.Attributes.IgnoreEntityFrameworkAttribute]
        [System.Runtime.Serialization.IgnoreDataMember]
        public TSource Source
        {
            get
            {
                return this.sourceRef;
            }
            set
            {
                this.SetSourceRef(value, true);
            }
        }

        /// <summary>
        /// Gets a non nullable reference.
        /// </summary>
        /// <value>
        /// A non nullable reference.
        /// </value>
        GalriVo.Base.Editables.IReference ISourceConstraint.Source
        {
            get
            {
                return this.sourceRef;
            }
            set
            {
                this.SetSourceRef(value as TSource, true);
            }
        }

        /// <summary>
        /// Sets the source without undo/redo actions at the specified value.
        /// </summary>
        /// <param name="inValue">The input value.</param>
        public void SetSourceRaw(TSource inValue)
        {
            this.sourceRef = inValue;
        }

        /// <summary>
        /// Sets the source reference at the specified value.
        /// </summary>
        /// <param name="inValue">The input value.</param>
        /// <param name="inManageUndoRedo">Indicate if undo/redo must be managed or not.</param>
        public void SetSourceRef(TSource inValue, bool inManageUndoRedo)
        {
            this.SetReference(
                this.sourceRef,
                inValue,
                v =>
                {
                    this.sourceRef = v;
                    this.OnPropertyChanged("Source", GalriVo.Base.Editables.PropertyModifications.Reference);
                },
                "Source",
                GalriVo.Base.Editables.PropertyModifications.Reference,
                inManageUndoRedo);
        }

        /// <summary>
        /// Gets or sets the destination element constrained.
        /// </summary>
        [GalriVo.Base.Attributes.IgnoreEntityFrameworkAttribute]
        [System.Runtime.Serialization.IgnoreDataMember]
        public TDestination Destination
        {
            get
            {
                return this.destinationRef;
            }

            set
            {
                this.SetDestinationRef(value, true);
            }
        }

        /// <summary>
        /// Sets the destination without undo/redo action at the specified value.
        /// </summary>
        /// <param name="inValue">The input value.</param>
        public void SetDestinationRaw(TDestination inValue)
        {
            this.destinationRef = inValue;
        }

        /// <summary>
        /// Gets and sets the destination reference.
        /// </summary>
        GalriVo.Base.Editables.IReference IPairConstraint.Destination
        {
            get
            {
                return this.destinationRef;
            }

            set
            {
                this.SetDestinationRef(value as TDestination, true);
            }
        }

        /// <summary>
        /// Sets the destination reference at the specified value.
        /// </summary>
        /// <param name="inValue">The input value.</param>
        /// <param name="inManageUndoRedo">Indicate if undo/redo must be managed or not.</param>
        public void SetDestinationRef(TDestination inValue, bool inManageUndoRedo)
        {
            this.SetReference(
                this.destinationRef,
                inValue,
                v =>
                {
                    this.destinationRef = v;
                    this.OnPropertyChanged("Destination", GalriVo.Base.Editables.PropertyModifications.Reference);
                },
                "Destination",
                GalriVo.Base.Editables.PropertyModifications.Reference,
                inManageUndoRedo);
        }

        /// <summary>
        /// Gets or sets the boolean that indicates if the constraint is reversed from destination/source or not.
        /// </summary>
        /// <value>
        /// A boolean value that indicates if the constraint is reversed from destination/source or not.
        /// </value>
        [GalriVo.Base.Attributes.BooleanParameterType(Name = "Constraint_IsReversed", ResourceType = typeof(Geometry.Properties.Resources))]
        [System.Runtime.Serialization.DataMember(Name = "R", EmitDefaultValue = false)]
        public override bool IsReversed
        {
            get
            {
                return this.isReversed;
            }

            set
            {
                this.SetIsReversed(value, true);
            }
        }

        /// <summary>
        /// Sets the isReversed properties at the specified in value.
        /// </summary>
        /// <param name="inValue">The input value.</param>
        /// <param name="inManageUndoRedo">Indicate if undo/redo must be managed or not.</param>
        public void SetIsReversed(bool inValue, bool inManageUndoRedo)
        {
            this.SetValue(
                this.isReversed,
                inValue,
                v =>
                {
                    this.isReversed = v;
                    this.OnPropertyChanged("IsReversed", GalriVo.Base.Editables.PropertyModifications.Reference);
                },
                "IsReversed",
                inManageUndoRedo);
        }

        /// <summary>
        /// Sets the reversed flag without undo/redo action at the specified value.
        /// </summary>
        /// <param name="inValue">The input value.</param>
        public void SetIsReversedRaw(bool inValue)
        {
            this.isReversed = inValue;
        }

        /// <summary>
        /// Gets or sets the destination constrainable element constraint owner.
        /// </summary>
        [GalriVo.Base.Attributes.IgnoreEntityFramework]
        [System.Runtime.Serialization.IgnoreDataMember]
        public IConstrainable DestinationOwner
        {
            get
            {
                return this.destinationOwnerRef;
            }

            set
            {
                this.SetDestinationOwner(value, true);
            }
        }

        /// <summary>
        /// Sets the destinationConstrainable at the specified value.
        /// </summary>
        /// <param name="inValue">The input value.</param>
        /// <param name="inManageUndoRedo">Indicate if undo/redo must be managed or not.</param>
        public void SetDestinationOwner(IConstrainable inValue, bool inManageUndoRedo)
        {
            this.SetByReference(
                this.destinationOwnerRef,
                inValue,
                v =>
                {
                    this.destinationOwnerRef = v;
                    this.OnPropertyChanged("DestinationOwner", DestinationOwnerPM);
                },
                "DestinationOwner",
                DestinationOwnerPM,
                inManageUndoRedo);
        }

        [System.Runtime.Serialization.DataMember]
        public int DestinationOwnerId
        {
            get
            {
                return this.destinationOwnerRef == null ? -1 : this.destinationOwnerRef.RefId;
            }

            set
            {
                this.ResolveReference(
                    value,
                    this.destinationOwnerRef,
                    r => this.destinationOwnerRef = (IConstrainable)r,
                    "DestinationOwner",
                    DestinationOwnerPM);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PairConstraint{TSource, TDestination}"/> class.
        /// </summary>
        protected PairConstraint()
            : base()
        {
            this.sourceRef = default(TSource);
            this.destinationRef = default(TDestination);
            this.isReversed = false;
            this.destinationOwnerRef = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PairConstraint{TSource, TDestination}"/> class.
        /// </summary>
        /// <param name="inDestinationOwner">The destination owner to set</param>
        protected PairConstraint(IConstrainable inDestinationOwner)
            : base()
        {
            this.sourceRef = default(TSource);
            this.destinationRef = default(TDestination);
            this.isReversed = false;
            this.SetDestinationOwner(inDestinationOwner, false);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PairConstraint{TSource, TDestination}"/> class.
        /// </summary>
        /// <param name="inReader">The serialization reader.</param>
        protected PairConstraint(GalriVo.Base.RW.Serializers.IReader inReader)
            : base(inReader)
        {
            this.sourceRef = inReader.ReadReference<TSource>("Source", this, GalriVo.Base.Editables.PropertyModifications.Reference);
            this.destinationRef = inReader.ReadReference<TDestination>("Destination", this, GalriVo.Base.Editables.PropertyModifications.Reference);
            this.isReversed = inReader.ReadBool("IsReversed");
            inReader.ReadByReference<IConstrainable>("DestinationOwner", this, r => this.destinationOwnerRef = r, DestinationOwnerPM);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PairConstraint{TSource, TDestination}" /> class.
        /// </summary>
        /// <param name="inConstraint">The constraint.</param>
        protected PairConstraint(PairConstraint<TSource, TDestination> inConstraint)
            : this(inConstraint, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="PairConstraint{TSource, TDestination}"/> class.
        /// </summary>
        /// <param name="inConstraint">The constraint.</param>
        /// <param name="inInfos">The infos.</param>
        protected PairConstraint(PairConstraint<TSource, TDestination> inConstraint, GalriVo.Base.Editables.CopyingInfos inInfos)
            : base(inConstraint, inInfos)
        {
            if (inInfos != null)
            {
                this.sourceRef = inConstraint.sourceRef == null ?
                    default(TSource) : (TSource)inConstraint.sourceRef.Clone(this);
                this.destinationRef = inConstraint.destinationRef == null ?
                    default(TDestination) : (TDestination)inConstraint.destinationRef.Clone(this);
            }
            else
            {
                this.sourceRef = default(TSource);
                this.destinationRef = default(TDestination);
            }

            this.isReversed = inConstraint.isReversed;
            this.destinationOwnerRef = inInfos != null && inConstraint.destinationOwnerRef != null ?
                inInfos.Copy(inConstraint.destinationOwnerRef) : inConstraint.destinationOwnerRef;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PairConstraint{TSource, TDestination}" /> class.
        /// </summary>
        /// <param name="inDocument">The document.</param>
        /// <param name="inMacroAction">The macro action.</param>
        protected PairConstraint(GalriVo.Base.Documents.IDocument inDocument, IPairConstraintMacroAction inMacroAction)
           : base(inDocument, inMacroAction)
        {
            TSource sourceR;
            if (inMacroAction.SourceIdentifier != null && inMacroAction.SourceIdentifier.TryCreateReference<TSource>(inDocument, out sourceR))
            {
                this.SetSourceRef(sourceR, false);
            }
            else
            {
                this.sourceRef = default(TSource);
            }

            TDestination destinationR;
            if (inMacroAction.DestinationIdentifier != null && inMacroAction.DestinationIdentifier.TryCreateReference<TDestination>(inDocument, out destinationR))
            {
                this.SetDestinationRef(destinationR, false);
            }
            else
            {
                this.destinationRef = default(TDestination);
            }

            this.isReversed = inMacroAction.IsReversed;
            IConstrainable destinationOwnerR;
            if (inDocument.TryGetByIdentifier(inMacroAction.DestinationOwnerIdentifier, out destinationOwnerR))
            {
                this.SetDestinationOwner(destinationOwnerR, false);
            }
            else
            {
                this.destinationOwnerRef = null;
            }
        }

        #endregion

        #region Editables methods

        /// <summary>
        /// Retrieves the items that are referenced by this object.
        /// </summary>
        /// <returns>
        /// An enumerable collection of referenced items.
        /// </returns>
        protected override System.Collections.Generic.IEnumerable<GalriVo.Base.Editables.IEditable> GetReferencedItems()
        {
            foreach (var item in base.GetReferencedItems())
            {
                yield return item;
            }

            if (this.sourceRef != null)
            {
                foreach (var item in this.sourceRef.ReferencedItems)
                {
                    yield return item;
                }
            }

            if (this.destinationRef != null)
            {
                foreach (var item in this.destinationRef.ReferencedItems)
                {
                    yield return item;
                }
            }

            if (this.destinationOwnerRef != null)
            {
                yield return this.destinationOwnerRef;
            }
        }

        /// <summary>
        /// Retrieves the items that are referenced by this object.
        /// </summary>
        /// <returns>
        /// An enumerable collection of referenced items.
        /// </returns>
        protected override System.Collections.Generic.IEnumerable<GalriVo.Base.Editables.ByReference> GetByReferenceItems()
        {
            foreach (var item in base.GetByReferenceItems())
            {
                yield return item;
            }

            if (this.sourceRef != null)
            {
                foreach (var item in this.sourceRef.ReferencedItems)
                {
                    yield return new GalriVo.Base.Editables.ByReference(item, "Source", GalriVo.Base.Editables.PropertyModifications.Reference);
                }
            }

            if (this.destinationRef != null)
            {
                foreach (var item in this.destinationRef.ReferencedItems)
                {
                    yield return new GalriVo.Base.Editables.ByReference(item, "Destination", GalriVo.Base.Editables.PropertyModifications.Reference);
                }
            }

            if (this.destinationOwnerRef != null)
            {
                yield return new GalriVo.Base.Editables.ByReference(this.destinationOwnerRef, "DestinationOwner", DestinationOwnerPM);
            }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns><c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as PairConstraint<TSource, TDestination>);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Clears all references.
        /// </summary>
        /// <param name="inManageUndoRedo">Indicate if undo/redo must be managed or not.</param>
        public override void Unreference(bool inManageUndoRedo)
        {
            this.SetSourceRef(default(TSource), inManageUndoRedo);
            this.SetDestinationRef(default(TDestination), inManageUndoRedo);
            this.SetDestinationOwner(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Notifies this instance that a referenceable object has its changes.
        /// </summary>
        /// <param name="inDeepPropertyChange">The deep property change.</param>
        /// <param name="inModifications">The modifications.</param>
        /// <param name="inBackReference">The back reference.</param>
        /// <returns>The value itself or the overriden value.</returns>
        public override GalriVo.Base.Editables.PropertyModifications NotifyReferenceableChanged(
            GalriVo.Base.Editables.DeepPropertyChange inDeepPropertyChange, 
            GalriVo.Base.Editables.PropertyModifications inModifications, 
            GalriVo.Base.Editables.BackReference inBackReference)
        {
            if (inModifications.Contains(GalriVo.Base.Editables.PropertyModifications.Reference) &&
                inBackReference.IsProperty("Source"))
            {
                return GalriVo.Base.Editables.PropertyModifications.Reference;
            }
            else if (inModifications.Contains(GalriVo.Base.Editables.PropertyModifications.Reference) &&
                inBackReference.IsProperty("Destination"))
            {
                return GalriVo.Base.Editables.PropertyModifications.Reference;
            }
            else if (inModifications.Contains(GalriVo.Base.Editables.PropertyModifications.Reference) &&
                inBackReference.IsProperty("DestinationOwner"))
            {
                return GalriVo.Base.Editables.PropertyModifications.Reference;
            }

            return base.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
        }

        #endregion

        #region IConstraint methods

        /// <summary>
        /// Gets the source reference.
        /// </summary>
        public override GalriVo.Base.Editables.IReference SourceReference
        {
            get
            {
                return this.sourceRef;
            }
        }

        /// <summary>
        /// Gets the destination reference.
        /// </summary>
        public override GalriVo.Base.Editables.IReference DestinationReference
        {
            get
            {
                return this.destinationRef;
            }
        }

        /// <summary>
        /// Gets the object that is constrained.
        /// </summary>
        public override GalriVo.Base.Editables.IReferenceable SourceConstraint
        {
            get
            {
                if (this.sourceRef != null)
                {
                    return this.sourceRef.GetTarget();
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the object that that defines where constraint is performed.
        /// </summary>
        public override GalriVo.Base.Editables.IReferenceable DestinationConstraint
        {
            get
            {
                if (this.destinationRef != null)
                {
                    return this.destinationRef.GetTarget();
                }

                return null;
            }
        }

        #endregion

        #region Similar methods

        /// <summary>
        /// Returns if the specified object is like this one.
        /// </summary>
        /// <param name="inOther">The input object.</param>
        /// <returns>
        ///  <c>true</c> if both objects are similar.
        /// </returns>
        public override bool IsSimilar(object inOther)
        {
            var other = inOther as PairConstraint<TSource, TDestination>;

            if (other == null)
            {
                return false;
            }

            // The source reference
            if (!GalriVo.Base.Editables.Editable.AreSimilar(sourceRef, other.sourceRef))
            {
                return false;
            }

            // The destinatino reference
            if (!GalriVo.Base.Editables.Editable.AreSimilar(destinationRef, other.destinationRef))
            {
                return false;
            }

            // Is the same direction
            if (this.isReversed != other.isReversed)
            {
                return false;
            }

            // Destination owner
            if (!GalriVo.Base.Editables.Editable.ReferenceSimilar(this.destinationOwnerRef, other.destinationOwnerRef))
            {
                return false;
            }

            return base.IsSimilar(other);
        }

        #endregion

        #region Equality methods

        /// <summary>
        /// Returns if the specified object has identitcal properties
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        /// True if the objects are identical, false if not.
        /// </returns>
        public bool Equals(PairConstraint<TSource, TDestination> other)
        {
            if (other == null)
            {
                return false;
            }

            if (!object.Equals(this.sourceRef, other.sourceRef))
            {
                return false;
            }

            if (!object.Equals(this.destinationRef, other.destinationRef))
            {
                return false;
            }

            if (this.isReversed != other.isReversed)
            {
                return false;
            }

            if (this.destinationOwnerRef != other.destinationOwnerRef)
            {
                return false;
            }

            return base.Equals(other);
        }

        /// <summary>
        /// Equalizes the current object with the specified one in order to be egal at their properties.
        /// </summary>
        /// <param name="inOther">The input object to equalize this one.</param>
        /// <returns>
        ///   <c>true</c> if the equalisation operates; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equalise(object inOther)
        {
            var other = inOther as PairConstraint<TSource, TDestination>;

            if (other == null)
            {
                return false;
            }

            bool hasSomethingChanged = false;

            if (!object.Equals(this.sourceRef, other.sourceRef))
            {
                this.Source = other.sourceRef;
                hasSomethingChanged = true;
            }

            if (!object.Equals(this.destinationRef, other.destinationRef))
            {
                this.Destination = other.destinationRef;
                hasSomethingChanged = true;
            }

            // Is the same direction
            if (this.isReversed != other.isReversed)
            {
                this.IsReversed = other.isReversed;
                hasSomethingChanged = true;
            }

            if (this.destinationOwnerRef != other.destinationOwnerRef)
            {
                this.DestinationOwner = other.destinationOwnerRef;
                hasSomethingChanged = true;
            }

            return hasSomethingChanged | base.Equalise(inOther);
        }

        #endregion

        #region Other methods

        /// <summary>
        /// Gets the known types.
        /// </summary>
        /// <returns>The known types.</returns>
        [GalriVo.Base.Attributes.Preserve]
        private static System.Collections.Generic.IEnumerable<System.Type> GetKnownType()
        {
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets types known by this object (see <see cref="System.Runtime.Serialization.KnownTypeAttribute" />).
        /// </summary>
        /// <returns>An enumerable collection of type</returns>
        public override System.Type[] GetKnownTypes()
        {
            return new[] { typeof(PairConstraint<TSource, TDestination>) };
        }

        /// <summary>
        /// Replaces the values of the specified object in this object.
        /// </summary>
        /// <param name="inOther">The input other value.</param>
        /// <param name="inInfos">The replacing infos.</param>
        /// <returns>
        ///   <c>true</c> if the replace operates; otherwise, <c>false</c>.
        /// </returns>
        public override bool Replace(object inOther, GalriVo.Base.Editables.ReplacingInfos inInfos)
        {
            var other = inOther as PairConstraint<TSource, TDestination>;

            if (other == null)
            {
                return false;
            }

            bool hasSomethingChanged = false;

            if (this.sourceRef != null)
            {
                hasSomethingChanged |= sourceRef.Replace(other.sourceRef, inInfos);
            }

            if (this.destinationRef != null)
            {
                hasSomethingChanged |= destinationRef.Replace(other.destinationRef, inInfos);
            }

            return hasSomethingChanged | base.Replace(other, inInfos);
        }

        /// <summary>
        /// Replaces the references of the specified old value by the new one.
        /// </summary>
        /// <param name="inOld">The input old.</param>
        /// <param name="inNew">The input new.</param>
        /// <param name="inInfos">The replacing infos.</param>
        /// <returns>
        ///   <c>true</c> if the replace operates; otherwise, <c>false</c>.
        /// </returns>
        public override bool ReplaceReference(
            GalriVo.Base.Editables.IReferenceable inOld,
            GalriVo.Base.Editables.IReferenceable inNew,
            GalriVo.Base.Editables.ReplacingInfos inInfos)
        {
            bool hasSomethingChanged = inInfos.Replace(this, this.destinationOwnerRef, inOld, inNew, (v, b) => this.SetDestinationOwner(v, b));

            return hasSomethingChanged | base.ReplaceReference(inOld, inNew, inInfos);
        }

        /// <summary>
        /// Writes this instance with the specified serializer writer.
        /// </summary>
        /// <param name="inWriter">The input writer.</param>
        protected override long WriteRaw(GalriVo.Base.RW.Serializers.IWriter inWriter)
        {
            long bytesWritten = base.WriteRaw(inWriter);
            bytesWritten += inWriter.WriteReference("Source", this.sourceRef);
            bytesWritten += inWriter.WriteReference("Destination", this.destinationRef);
            bytesWritten += inWriter.WriteBool("IsReversed", this.isReversed);
            bytesWritten += inWriter.WriteByReference("DestinationOwner", this.destinationOwnerRef);
            return bytesWritten;
        }

        /// <summary>
        /// Reads this instance with the specified serializer reader.
        /// </summary>
        /// <param name="inReader">The input reader.</param>
        protected override void ReadRaw(GalriVo.Base.RW.Serializers.IReader inReader)
        {
            base.ReadRaw(inReader);
            this.sourceRef = inReader.ReadReference<TSource>("Source", this, GalriVo.Base.Editables.PropertyModifications.Reference);
            this.destinationRef = inReader.ReadReference<TDestination>("Destination", this, GalriVo.Base.Editables.PropertyModifications.Reference);
            this.isReversed = inReader.ReadBool("IsReversed");
            inReader.ReadByReference<IConstrainable>("DestinationOwner", this, r => this.destinationOwnerRef = r, DestinationOwnerPM);
        }

        #endregion
    }
}
