namespace GalriVo.Geometry.Curves
{
    using GalriVo.Base;
    using GalriVo.Base.Actions;
    using GalriVo.Base.Attributes;
    using GalriVo.Base.Context;
    using GalriVo.Base.Editables;
    using GalriVo.Base.Geometry;
    using GalriVo.Base.RW.Serializers;
    using GalriVo.Base.Types;
    using GalriVo.Geometry.Attributes;
    using GalriVo.Geometry.Properties;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;

    /// <summary>
    /// Implements a <see cref="ByTwoPointsLineCurve"/>.
    /// </summary>
    [DebuggerDisplay("ByTwoPointsLineCurve Ps={StartPointRef.GetPoint()} Pe={EndPointRef.GetPoint()}")]
    [DataContract]
    [KnownType("GetKnownType")]
    public class ByTwoPointsLineCurve : LineCurve, IEquatable<ByTwoPointsLineCurve>
    {
        private static readonly Guid TypeIdentifier = new Guid("6B2E23CE-B1A5-4584-9180-67B8CEB93FFA");

        /// <summary>
        /// The property modification for <see cref="StartPointRef"/>.
        /// </summary>
        private const PropertyModifications StartPointRefPM = PropertyModifications.GeometryRelated;

        /// <summary>
        /// The property modification for <see cref="EndPointRef"/>.
        /// </summary>
        private const PropertyModifications EndPointRefPM = PropertyModifications.GeometryRelated;

        /// <summary>
        /// Contains the reference to the start point of this curve.
        /// </summary>
        private PointRef startPointRef;

        /// <summary>
        /// Contains the reference to the point on ending of this curve.
        /// </summary>
        private PointRef endPointRef;

        #region Public properties

        /// <summary>
        /// Gets or sets the curve parameters range.
        /// </summary>
        [Range1DParameterType(Name = nameof(Resources.Curve_Range), ResourceType = typeof(Resources))]
        [DataMember]
        public override Range1D Range
        {
            get
            {
                var x = this.StartPointRef.Pt;
                var y = this.EndPointRef.Pt;
                // The range always runs from 0 to the distance between the two points, so the
                // parameter is arc length; points (0,0,0) and (3,4,0) give [0, 5]. The value
                // passed to the base constructor is not what this getter reports.
                return new Range1D(0, x.GetDistance(y));
            }

            set
            {
                // Readonly
                if (this.DeserializationInProcess)
                {
                    // A deserialized Range is dropped silently, since the range is recomputed from
                    // the point references once they are resolved.
                    return;
                }

                // Any other assignment fails, because changing the range would need the points to
                // move.
                throw new InvalidOperationException(
                    string.Format("Can not set {0} on {1}.", this.Range, this.GetType().FullName));
            }
        }

        /// <summary>
        /// Gets or sets the reference to the start point for this curve.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public PointRef StartPointRef
        {
            get
            {
                return this.startPointRef;
            }

            set
            {
                this.SetStartPointRef(value, true);
            }
        }

        /// <summary>
        /// Sets the start point reference.
        /// </summary>
        /// <param name="inValue">The new value for start point reference.</param>
        /// <param name="inManageUndoRedo">Determines if we should manage undo/redo for this.</param>
        public void SetStartPointRef(PointRef inValue, bool inManageUndoRedo)
        {
            // SetAddress takes both the old and the new reference; the lambda is the one place
            // that assigns the field and raises the notification, so undo/redo can replay it.
            this.SetAddress(this.startPointRef, inValue, v =>
            {
                this.startPointRef = v;
                this.OnPropertyChanged(nameof(this.StartPointRef), StartPointRefPM);
            }, nameof(this.StartPointRef), inManageUndoRedo);
        }

        /// <summary>
        /// Sets the start point reference without managing undo redo.
        /// </summary>
        /// <param name="inValue">the new value for start point.</param>
        public void SetStartPointRefRaw(PointRef inValue)
        {
            // No notification and no undo entry; meant for internal rebuilds such as
            // ReverseDirectionRaw.
            this.startPointRef = inValue;
        }

        /// <summary>
        /// Gets or sets the identifier of the start point reference.
        /// </summary>
        [DataMember]
        public int StartPointId
        {
            get
            {
                // -1 stands for "no reference" in the serialized form.
                if (this.startPointRef == null)
                {
                    return -1;
                }

                return this.startPointRef.RefId;
            }

            set
            {
                // Used during data-contract deserialization; the identifier is resolved to a
                // reference through ResolveAddress instead of being stored directly.
                this.ResolveAddress(value, this.startPointRef, (r) => this.startPointRef = (PointRef)r, nameof(this.StartPointRef));
            }
        }

        /// <summary>
        /// Gets or sets the reference to the end point for this curve.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public PointRef EndPointRef
        {
            get
            {
                return this.endPointRef;
            }

            set
            {
                this.SetEndPointRef(value, true);
            }
        }

        /// <summary>
        /// Sets the end point reference.
        /// </summary>
        /// <param name="inValue">The new value for end point reference.</param>
        /// <param name="inManageUndoRedo">Determines if we should manage undo/redo for this.</param>
        public void SetEndPointRef(PointRef inValue, bool inManageUndoRedo)
        {
            this.SetAddress(this.endPointRef, inValue, v =>
            {
                this.endPointRef = v;
                this.OnPropertyChanged(nameof(this.EndPointRef), EndPointRefPM);
            }, nameof(this.EndPointRef), inManageUndoRedo);
        }

        /// <summary>
        /// Sets the end point reference without managing undo redo.
        /// </summary>
        /// <param name="inValue">the new value for end point.</param>
        public void SetEndPointRefRaw(PointRef inValue)
        {
            this.endPointRef = inValue;
        }

        /// <summary>
        /// Gets or sets the identifier of the end point reference.
        /// </summary>
        [DataMember]
        public int EndPointId
        {
            get
            {
                if (this.endPointRef == null)
                {
                    return -1;
                }

                return this.endPointRef.RefId;
            }

            set
            {
                this.ResolveAddress(value, this.endPointRef, (r) => this.endPointRef = (PointRef)r, nameof(this.EndPointRef));
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ByTwoPointsLineCurve"/> class.
        /// </summary>
        public ByTwoPointsLineCurve()
            : base(Range1D.Unit)
        {
            // The default curve runs from the origin to (0,0,1), length 1, so it has a valid axis
            // and a non-empty range.
            this.startPointRef = new BasicPointRef(Point.P0);
            this.endPointRef = new BasicPointRef(0, 0, 1);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ByTwoPointsLineCurve"/> class.
        /// </summary>
        public ByTwoPointsLineCurve(PointRef inStartPoint, PointRef inEndPoint)
            : base(Range1D.Unit)
        {
            // The references are stored as given, with no copy and no null check; a null reference
            // fails later in Range or GetAxis.
            this.startPointRef = inStartPoint;
            this.endPointRef = inEndPoint;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ByTwoPointsLineCurve"/> class. (deserialization constructor)
        /// </summary>
        /// <param name="inReader">The reader in use.</param>
        protected ByTwoPointsLineCurve(IReader inReader)
            : base(inReader)
        {
            // Reading must follow the same order as WriteRaw: base data first, then start, then
            // end.
            inReader.ReadAddress<PointRef>(nameof(this.StartPointRef), this, x => this.startPointRef = x);
            inReader.ReadAddress<PointRef>(nameof(this.EndPointRef), this, x => this.endPointRef = x);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ByTwoPointsLineCurve"/> class.
        /// </summary>
        /// <param name="inByTwoPointsLineCurve">The line curve to copy.</param>
        public ByTwoPointsLineCurve(ByTwoPointsLineCurve inByTwoPointsLineCurve)
            : this(inByTwoPointsLineCurve, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ByTwoPointsLineCurve"/> class.
        /// </summary>
        /// <param name="inByTwoPointsLineCurve">The curve to being copied.</param>
        /// <param name="inInfos">The copying informations for this copy.</param>
        public ByTwoPointsLineCurve(ByTwoPointsLineCurve inByTwoPointsLineCurve, CopyingInfos inInfos)
            : base(inByTwoPointsLineCurve, inInfos)
        {
            // With copying infos the references are copied through them so shared points stay
            // shared within one copy operation; without infos the copy shares the same reference
            // objects as the source.
            this.startPointRef = (inInfos != null) && (inByTwoPointsLineCurve.startPointRef != null) ?
                inInfos.Copy(inByTwoPointsLineCurve.startPointRef) : inByTwoPointsLineCurve.startPointRef;

            this.endPointRef = (inInfos != null) && (inByTwoPointsLineCurve.endPointRef != null) ?
                inInfos.Copy(inByTwoPointsLineCurve.endPointRef) : inByTwoPointsLineCurve.endPointRef;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ByTwoPointsLineCurve"/> class.
        /// </summary>
        /// <param name="inByTwoPointsLineCurve">The curve to copy.</param>
        /// <param name="inFrame">The frame to use when copying absolute.</param>
        private ByTwoPointsLineCurve(ByTwoPointsLineCurve inByTwoPointsLineCurve, Frame inFrame)
            : base(inByTwoPointsLineCurve, null)
        {
            // The absolute copy drops the references and stores fixed basic points transformed by
            // the frame, so it no longer follows later edits to the source points.
            var startPoint = inFrame.ToAbsolute(inByTwoPointsLineCurve.startPointRef.Pt);
            var endPoint = inFrame.ToAbsolute(inByTwoPointsLineCurve.endPointRef.Pt);
            this.startPointRef = new BasicPointRef(startPoint);
            this.endPointRef = new BasicPointRef(endPoint);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns>true if the objects are considered equal; otherwise, false</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as ByTwoPointsLineCurve);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A hash code for the current <see cref="T:System.Object" />.</returns>
        public override int GetHashCode()
        {
            // The hash code is based on identity while Equals compares references and the base
            // state, so two equal curves can hash differently; hashing stays stable while the
            // points are edited.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Unreferences the object returning it to the default value for all its references.
        /// </summary>
        /// <param name="inManageUndoRedo">Determines if undo redo should be managed for this.</param>
        public override void Unreference(bool inManageUndoRedo)
        {
            // Clearing the references leaves startPointRef and endPointRef null, after which
            // Range, GetAxis and the reverse methods cannot be used until new references are set.
            this.SetStartPointRef(null, inManageUndoRedo);
            this.SetEndPointRef(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Gets the referenced items.
        /// </summary>
        /// <returns>An IEnumerable of IEditable.</returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (var item in base.GetReferencedItems())
            {
                yield return item;
            }

            // Null references are skipped so callers only ever see live items.
            if (this.startPointRef != null)
            {
                yield return this.startPointRef;
            }

            if (this.endPointRef != null)
            {
                yield return this.endPointRef;
            }
        }

        /// <summary>
        /// Gets an axis to the curve where the original of the axis is in the position of the parameter 0.
        /// </summary>
        /// <returns>an axis to the curve.</returns>
        protected override Axis GetAxis()
        {
            var startPoint = this.startPointRef.Pt;
            var endPoint = this.endPointRef.Pt;

            // With coincident points (within 1e-09) there is no direction for the unit vector, so
            // a zero-length curve has no axis.
            if (startPoint.CoincidesWith(endPoint, 1e-09))
            {
                throw new ArgumentException("Too short curve");
            }

            // The axis origin sits at parameter 0, the start point, and its x direction points
            // toward the end point, which keeps the parameter aligned with arc length from the
            // start.
            var xAxis = new UnitVector(startPoint, endPoint);
            return new Axis(startPoint, xAxis);
        }

        /// <summary>
        /// Makes a basic copy of this curve.
        /// </summary>
        /// <param name="inRange">The range of the new curve.</param>
        /// <returns>The new curve.</returns>
        public override Curve MakeBasicCopy(Range1D inRange)
        {
            // The basic copy keeps only the current coordinates and applies the given range raw,
            // without checking it against the length.
            var newCurve = new BasicLineCurve(this.startPointRef.Pt, this.endPointRef.Pt);
            newCurve.SetRangeRaw(inRange);
            return newCurve;
        }

        /// <summary>
        /// Reverses the orientation of the curve; has no effect on this curve.
        /// </summary>
        /// <param name="inManageUndoRedo">Determines if it should manage undo redo.</param>
        public override void ReverseOrientation(bool inManageUndoRedo)
        {
        }

        /// <summary>
        /// Reverses the parametrization of the curve.
        /// </summary>
        /// <param name="inManageUndoRedo">Determines if it should manage undo redo.</param>
        public override void ReverseDirection(bool inManageUndoRedo)
        {
            var ps = this.startPointRef.Pt;
            var pe = this.endPointRef.Pt;
            // Reversing puts new basic references holding copies of the current coordinates in
            // place of the existing references, so the curve no longer follows the points it used
            // to reference. Both coordinates are read before either setter runs, so the second
            // setter does not see the first change.
            this.SetStartPointRef(new BasicPointRef(pe), inManageUndoRedo);
            this.SetEndPointRef(new BasicPointRef(ps), inManageUndoRedo);
        }

        /// <summary>
        /// Reverses the parametrization of the curve without doing undo redo.
        /// </summary>
        public override void ReverseDirectionRaw()
        {
            // Same swap as ReverseDirection, but without undo/redo or property-changed
            // notification.
            var ps = this.startPointRef.Pt;
            var pe = this.endPointRef.Pt;
            this.SetStartPointRefRaw(new BasicPointRef(pe));
            this.SetEndPointRefRaw(new BasicPointRef(ps));
        }

        /// <summary> 
        /// Makes a copy of this curve in the absolute coordinates. 
        /// </summary>
        /// <param name="inFrame">The frame to use when copying absolute.</param>
        /// <returns>The copy.</returns>
        public override Curve CopyAbsolute(Frame inFrame)
        {
            return new ByTwoPointsLineCurve(this, inFrame);
        }

        /// <summary>
        /// Determines if the given other is similar to this.
        /// </summary>
        /// <param name="inOther">The other object.</param>
        /// <returns>Returns a value indicating if the other is equivalent to this.</returns>
        public override bool IsSimilar(object inOther)
        {
            var other = inOther as ByTwoPointsLineCurve;
            if (other == null)
            {
                return false;
            }

            if (!Editable.AreSimilar(this.startPointRef, other.startPointRef))
            {
                return false;
            }

            if (!Editable.AreSimilar(this.endPointRef, other.endPointRef))
            {
                return false;
            }

            return base.IsSimilar(other);
        }

        /// <summary>
        /// Returns a value indicating are the given two curves are equal.
        /// </summary>
        /// <param name="other">The other curve.</param>
        /// <returns>returns a value indicating if the two curvea are equal.</returns>
        public bool Equals(ByTwoPointsLineCurve other)
        {
            if (other == null)
            {
                return false;
            }

            // This compares the reference objects, not their coordinates; coordinate-level
            // comparison is what IsSimilar does.
            if (this.startPointRef != other.startPointRef)
            {
                return false;
            }

            if (this.endPointRef != other.endPointRef)
            {
                return false;
            }

            return base.Equals(other);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Equalises this by the other if they are of the same type.
        /// </summary>
        /// <param name="inOther">The other to equalise to.</param>
        /// <returns>Indicates if we should do a refresh.</returns>
        public override bool Equalise(object inOther)
        {
            var other = inOther as ByTwoPointsLineCurve;
            if (other == null)
            {
                return false;
            }

            bool shouldRefresh = false;

            // Going through the public setters records undo/redo and raises change notifications
            // for each reference that differs.
            if (this.startPointRef != other.startPointRef)
            {
                this.StartPointRef = other.startPointRef;
                shouldRefresh = true;
            }

            if (this.endPointRef != other.endPointRef)
            {
                this.EndPointRef = other.endPointRef;
                shouldRefresh = true;
            }

            // The non-short-circuit | makes the base equalisation run even when this level already
            // asks for a refresh.
            return shouldRefresh | base.Equalise(inOther);
        }

        /// <summary>
        /// Gets the known editable types for serialization.
        /// </summary>
        /// <returns>An enumerable of type.</returns>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // The data-contract serializer calls this by name through the KnownType attribute;
            // Preserve keeps it from being stripped even though nothing calls it directly.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        /// <returns>A system GUID containing the value.</returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Retrieves a delegate for instantiating this editable.
        /// </summary>
        /// <returns>a delegate instantiating the editable.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new ByTwoPointsLineCurve();
        }

        /// <summary>
        /// Retrieves a delegate for instantiating this editable with reader.
        /// </summary>
        /// <returns>a delegate instantiating the editable with reader.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => new ByTwoPointsLineCurve(reader);
        }

        /// <summary>
        /// Gets the known editable types for serialization.
        /// </summary>
        /// <returns>An enumerable of type.</returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(ByTwoPointsLineCurve) };
        }

        /// <summary>
        /// Clones this instance
        /// </summary>
        /// <returns>THe clone.</returns>
        public override object Clone()
        {
            return new ByTwoPointsLineCurve(this);
        }

        /// <summary>
        /// Copies this instance 
        /// </summary>
        /// <returns>The copy.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new ByTwoPointsLineCurve(this, inInfos);
        }

        /// <summary>
        /// Replaces the reference marched in this.
        /// </summary>
        /// <param name="inOther">The other version of this.</param>
        /// <param name="inInfos">The replacing infos.</param>
        /// <returns>True if replaced else false</returns>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            var other = inOther as ByTwoPointsLineCurve;
            if (other == null)
            {
                return false;
            }

            // Point references are not swapped here; they are handled through ReplaceReference.
            return base.Replace(other, inInfos);
        }

        /// <summary>
        /// Replaces the reference in this.
        /// </summary>
        /// <param name="inOld">The old reference.</param>
        /// <param name="inNew">The new reference.</param>
        /// <param name="inInfos">The replacing infos.</param>
        /// <returns>true if replaced else false.</returns>
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            var hasBeenReplaced = inInfos.Replace(
                this,
                this.startPointRef,
                inOld,
                inNew,
                (v, b) => this.SetStartPointRef(v, b));

            hasBeenReplaced |= inInfos.Replace(
                this,
                this.endPointRef,
                inOld,
                inNew,
                (v, b) => this.SetEndPointRef(v, b));

            // The non-short-circuit | makes the end point and base replacements run even after the
            // start point has been replaced.
            return hasBeenReplaced | base.ReplaceReference(inOld, inNew, inInfos);
        }

        /// <summary>
        /// Writes the editable in raw format.
        /// </summary>
        /// <param name="inWriter">The writer to write the editable.</param>
        /// <returns>The number of written bytes.</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            // The write order (base, start, end) must match ReadRaw and the reader constructor.
            var numberOfWrittenBytes = base.WriteRaw(inWriter);
            numberOfWrittenBytes += inWriter.WriteAddress(nameof(this.StartPointRef), this.startPointRef);
            numberOfWrittenBytes += inWriter.WriteAddress(nameof(this.EndPointRef), this.endPointRef);
            return numberOfWrittenBytes;
        }

        /// <summary>
        /// Reads the editable in raw format.
        /// </summary>
        /// <param name="inReader">The reader to read the editable</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            inReader.ReadAddress<PointRef>(nameof(this.StartPointRef), this, x => this.startPointRef = x);
            inReader.ReadAddress<PointRef>(nameof(this.EndPointRef), this, x => this.endPointRef = x);
        }
        #endregion
    }
}
