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
    public abstract class DistanceConstraint<TSource, TDestination> : PairConstraint<TSource, TDestination>, IDistanceConstraint, System.IEquatable<DistanceConstraint<TSource, TDestination>>
        where TSource : class, GalriVo.Base.Editables.IReference
        where TDestination : class, GalriVo.Base.Editables.IReference
    {
        #region Private attributes

        private double distance;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets a value indicating whether this constraint has a distance.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the constraint has a distance value; otherwise, <c>false</c>.
        /// </value>
        public override bool HasDistance
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets the distance will be applied to the constraint (or its equivalent tangency constraint).
        /// </summary>
        [GalriVo.Base.Attributes.LengthParameterType(Name = "DistanceConstraint_Distance", ResourceType = typeof(Geometry.Properties.Resources))]
        [System.Runtime.Serialization.DataMember]
        public override double Distance
        {
            get
            {
                return this.distance;
            }

            set
            {
                this.SetDistance(value, true);
            }
        }

        /// <summary>
        /// Sets the distance value.
        /// </summary>
        /// <param name="inValue">The input value.</param>
        /// <param name="inManageUndoRedo">Indicate if undo/redo must be managed or not.</param>
        public void SetDistance(double inValue, bool inManageUndoRedo)
        {
            this.SetLength(
                this.distance,
                inValue,
                v =>
                {
                    this.distance = v;
                    this.OnPropertyChanged("Distance", GalriVo.Base.Editables.PropertyModifications.Reference);
                },
                "Distance",
                inManageUndoRedo);
        }

        /// <summary>
        /// Sets the distance without undo/redo action at the specified value.
        /// </summary>
        /// <param name="inValue">The input value.</param>
        public void SetDistanceRaw(double inValue)
        {
            this.distance = inValue;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DistanceConstraint{TSource, TDestination}" /> class.
        /// </summary>
        protected DistanceConstraint()
            : base()
        {
            this.distance = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DistanceConstraint{TSource, TDestination}" /> class.
        /// </summary>
        /// <param name="inDestinationOwner">The destination owner to set</param>
        protected DistanceConstraint(IConstrainable inDestinationOwner)
            : base(inDestinationOwner)
        {
            this.distance = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DistanceConstraint{TSource, TDestination}"/> class.
        /// </summary>
        /// <param name="inReader">The serialization reader.</param>
        protected DistanceConstraint(GalriVo.Base.RW.Serializers.IReader inReader)
            : base(inReader)
        {
            this.distance = inReader.ReadDouble("Distance");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DistanceConstraint{TSource, TDestination}" /> class.
        /// </summary>
        /// <param name="inDistanceConstraint">The distance constraint.</param>
        protected DistanceConstraint(DistanceConstraint<TSource, TDestination> inDistanceConstraint)
            : this(inDistanceConstraint, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="DistanceConstraint{TSource, TDestination}"/> class.
        /// </summary>
        /// <param name="inDistanceConstraint">The distance constraint.</param>
        /// <param name="inInfos">The infos.</param>
        protected DistanceConstraint(DistanceConstraint<TSource, TDestination> inDistanceConstraint, GalriVo.Base.Editables.CopyingInfos inInfos)
            : base(inDistanceConstraint, inInfos)
        {
            this.distance = inDistanceConstraint.distance;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DistanceConstraint{TSource, TDestination}" /> class.
        /// </summary>
        /// <param name="inDocument">The document.</param>
        /// <param name="inMacroAction">The macro action.</param>
        protected DistanceConstraint(GalriVo.Base.Documents.IDocument inDocument, IDistanceConstraintMacroAction inMacroAction)
           : base(inDocument, inMacroAction)
        {
            this.distance = inMacroAction.Distance;
        }

        #endregion

        #region Equality methods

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
        /// Applies the specified units configuration to the current object.
        /// </summary>
        /// <param name="inConfiguration">The input configuration to set at this object.</param>
        /// <returns>
        /// The boolean if this object has changed with the update or not.
        /// </returns>
        public override bool ApplyUnits(GalriVo.Base.Parameters.Units.UnitsConfiguration inConfiguration)
        {
            var factorToApply = inConfiguration.LengthFactorFromUnit();
            this.SetDistance(this.distance * factorToApply, false);
            return base.ApplyUnits(inConfiguration);
        }

        /// <summary>
        /// Applies the specified units configuration to the current object.
        /// </summary>
        /// <param name="inConfiguration">The input configuration to set at this object.</param>
        /// <returns>
        /// The boolean if this object has changed with the update or not.
        /// </returns>
        public override bool ApplyUnitsRaw(GalriVo.Base.Parameters.Units.UnitsConfiguration inConfiguration)
        {
            var factorToApply = inConfiguration.LengthFactorFromUnit();
            this.SetDistanceRaw(this.distance * factorToApply);
            return base.ApplyUnitsRaw(inConfiguration);
        }

        /// <summary>
        /// Returns if the specified object is like this one.
        /// </summary>
        /// <param name="inOther">The input object.</param>
        /// <returns>
        ///  <c>true</c> if both objects are similar.
        /// </returns>
        public override bool IsSimilar(object inOther)
        {
            var other = inOther as DistanceConstraint<TSource, TDestination>;

            if (other == null)
            {
                return false;
            }

            // Distance
            if (!GalriVo.Base.Extensions.EqualsExtension.EqualsWithTol(this.distance, other.distance, 1e-09))
            {
                return false;
            }

            return base.IsSimilar(other);
        }

        /// <summary>
        /// Returns if the specified object has identitcal properties
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        /// True if the objects are identical, false if not.
        /// </returns>
        public bool Equals(DistanceConstraint<TSource, TDestination> other)
        {
            if (other == null)
            {
                return false;
            }

            // Distance
            if (!GalriVo.Base.Extensions.EqualsExtension.EqualsWithTol(this.distance, other.distance, 1e-09))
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
            var other = inOther as DistanceConstraint<TSource, TDestination>;

            if (other == null)
            {
                return false;
            }

            bool hasSomethingChanged = false;

            if (!GalriVo.Base.Extensions.EqualsExtension.EqualsWithTol(this.distance, other.distance, 1e-09))
            {
                this.Distance = other.distance;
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
            return new[] { typeof(DistanceConstraint<TSource, TDestination>) };
        }

        /// <summary>
        /// Writes this instance with the specified serializer writer.
        /// </summary>
        /// <param name="inWriter">The input writer.</param>
        protected override long WriteRaw(GalriVo.Base.RW.Serializers.IWriter inWriter)
        {
            long bytesWritten = base.WriteRaw(inWriter);
            bytesWritten += inWriter.WriteDouble("Distance", this.distance);
            return bytesWritten;
        }

        /// <summary>
        /// Reads this instance with the specified serializer reader.
        /// </summary>
        /// <param name="inReader">The input reader.</param>
        protected override void ReadRaw(GalriVo.Base.RW.Serializers.IReader inReader)
        {
            base.ReadRaw(inReader);
            this.distance = inReader.ReadDouble("Distance");
        }

        #endregion
    }
}
