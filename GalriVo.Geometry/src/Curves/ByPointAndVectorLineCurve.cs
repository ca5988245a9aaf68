using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Attributes;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Curves
{
    /// <summary>
    /// A line curve with an axis.
    /// </summary>
    [DebuggerDisplay("ByPointAndVectorLineCurve Po={Origin.GetPoint()} L={Range.Span}")]
    [DataContract]
    [KnownType("GetKnownType")]
    public class ByPointAndVectorLineCurve : LineCurve, IEquatable<ByPointAndVectorLineCurve>
    {
        #region Constantes
        /// <summary>
        /// Kind of modification reported when Origin changes.
        /// </summary>
        private const PropertyModifications OriginPM = PropertyModifications.ValueChanged;
        private const PropertyModifications DirectionPM = PropertyModifications.ValueChanged;
        #endregion

        #region Fields

        /// <summary>
        /// Stable registry identity of this type; persisted data depends on it.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("DBC5E592-C57B-46AE-8A57-D4EF44581425");

        /// <summary>
        /// Origin and direction are references to other editable objects rather than values. The
        /// curve follows them and lists them in GetReferencedItems.
        /// </summary>
        private PointRef origin;
        private VectorRef direction;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the range.
        /// </summary>
        /// <value>The range.</value>
        [Range1DParameterType(Name = "Curve_Range", ResourceType = typeof(Resources))]
        [DataMember]
        public override Range1D Range
        {
            get
            {
                // The range is always derived: it runs from 0 to the length of the referenced
                // direction vector. For example, a direction of (0,0,2) gives the range 0..2.
                return new Range1D(0, direction.Norm);
            }
            set
            {
                // Assignments during deserialization are ignored, because the range is recomputed
                // from the direction. Any other assignment throws.
                if (DeserializationInProcess)
                    return;
                throw new InvalidOperationException(string.Format("Can not set {0} on {1}.", Range, GetType().FullName));
            }
        }
        /// <summary>
        /// Gets or sets the origin of the curve.
        /// </summary>
        /// <value>The origin.</value>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public PointRef Origin
        {
            get { return origin; }
            set { SetOrigin(value, true); }
        }
        /// <summary>
        /// Sets the origin.
        /// </summary>
        /// <param name="inValue">The new origin.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> manage undo redo.</param>
        public void SetOrigin(PointRef inValue, bool inManageUndoRedo)
        {
            // SetAddress handles the reference change together with the undo record, and notifies
            // through the callback.
            this.SetAddress(origin, inValue
                , v =>
                {
                    origin = v;
                    OnPropertyChanged("Origin", OriginPM);
                }, "Origin", inManageUndoRedo);
        }
        /// <summary>
        /// Sets the origin raw.
        /// </summary>
        /// <param name="inValue">The origin.</param>
        public void SetOriginRaw(PointRef inValue)
        {
            origin = inValue;
        }
        /// <summary>
        /// Gets or sets the origin identifier.
        /// </summary>
        /// <value>
        /// The origin identifier.
        /// </value>
        [DataMember]
        public int OriginId
        {
            get 
            {
                // Persisted identifier of the referenced point; -1 stands for no reference.
                if (origin == null)
                    return -1;
                return origin.RefId;
            }
            // During loading, the identifier is resolved back to the PointRef it refers to.
            set { ResolveAddress(value, origin, r => origin = (PointRef)r, "Origin"); }
        }
        /// <summary>
        /// Gets or sets the direction.
        /// </summary>
        /// <value>The direction.</value>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public VectorRef Direction
        {
            get { return direction; }
            set { SetDirection(value, true); }
        }
        /// <summary>
        /// Sets the direction.
        /// </summary>
        /// <param name="inValue">The new direction.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> manage undo redo.</param>
        public void SetDirection(VectorRef inValue, bool inManageUndoRedo)
        {
            // Same reference handling as SetOrigin, applied to the direction.
            this.SetAddress(direction, inValue
                , v =>
                {
                    direction = v;
                    OnPropertyChanged("Direction", DirectionPM);
                }, "Direction", inManageUndoRedo);
        }
        /// <summary>
        /// Sets the direction raw.
        /// </summary>
        /// <param name="inValue">The direction.</param>
        public void SetDirectionRaw(VectorRef inValue)
        {
            direction = inValue;
        }
        /// <summary>
        /// Gets or sets the direction identifier.
        /// </summary>
        /// <value>
        /// The direction identifier.
        /// </value>
        [DataMember]
        public int DirectionId
        {
            get
            {
                if (direction == null)
                    return -1;
                return direction.RefId;
            }
            // Resolves the persisted identifier back to the VectorRef.
            set { ResolveAddress(value, direction, r => direction = (VectorRef)r, "Direction"); }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ByPointAndVectorLineCurve"/> class.
        /// </summary>
        public ByPointAndVectorLineCurve()
            : base(Range1D.Unit)
        {
            // Defaults: origin at P0 and direction VZ, each wrapped in its own ref.
            origin = new BasicPointRef(Point.P0);
            direction = new BasicVectorRef(Vector.VZ);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ByPointAndVectorLineCurve"/> class.
        /// </summary>
        /// <param name="inOrigin">The line's origin</param>
        /// <param name="inDirection">The line's direction</param>
        public ByPointAndVectorLineCurve(PointRef inOrigin
                              , VectorRef inDirection)
            : base(Range1D.Unit)
        {
            // The given refs are shared, not copied, so edits to them move this line.
            origin = inOrigin;
            direction = inDirection;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ByPointAndVectorLineCurve"/> class.
        /// </summary>
        /// <param name="inReader"></param>
        protected ByPointAndVectorLineCurve(IReader inReader)
            : base(inReader)
        {
            // Each address is handed to the reader together with this instance, and the reader
            // calls the lambda to store the ref in the field.
            inReader.ReadAddress<PointRef>("Origin", this, r => origin = r);
            inReader.ReadAddress<VectorRef>("Direction", this, r => direction = r);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ByPointAndVectorLineCurve"/> class.
        /// </summary>
        /// <param name="inByPointAndVectorLineCurve"></param>
        public ByPointAndVectorLineCurve(ByPointAndVectorLineCurve inByPointAndVectorLineCurve)
            : this(inByPointAndVectorLineCurve, null)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ByPointAndVectorLineCurve"/> class.
        /// </summary>
        /// <param name="inByPointAndVectorLineCurve"></param>
        public ByPointAndVectorLineCurve(ByPointAndVectorLineCurve inByPointAndVectorLineCurve, CopyingInfos inInfos)
            : base(inByPointAndVectorLineCurve, inInfos)
        {
            // With copying infos, the ref is mapped through the infos; otherwise the copy shares
            // the same ref object as the source.
            origin = (inInfos != null && inByPointAndVectorLineCurve.origin != null)
                         ? inInfos.Copy(inByPointAndVectorLineCurve.origin)
                         : inByPointAndVectorLineCurve.origin;
            direction = (inInfos != null && inByPointAndVectorLineCurve.direction != null)
                         ? inInfos.Copy(inByPointAndVectorLineCurve.direction)
                         : inByPointAndVectorLineCurve.direction;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ByPointAndVectorLineCurve"/> class.
        /// </summary>
        /// <param name="inByPointAndVectorLineCurve"></param>
        private ByPointAndVectorLineCurve(ByPointAndVectorLineCurve inByPointAndVectorLineCurve, Frame inFrame)
            : base(inByPointAndVectorLineCurve, null)
        {
            // Used by CopyAbsolute. Both values are converted into the frame and wrapped in new
            // refs, so the copy no longer follows the source's refs. Both origin and direction
            // must be non-null.
            var resultOrigin = inFrame.ToAbsolute(inByPointAndVectorLineCurve.origin.Pt);
            var resultDirection = inFrame.ToAbsolute(inByPointAndVectorLineCurve.direction.Vx);
            origin = new BasicPointRef(resultOrigin);
            direction = new BasicVectorRef(resultDirection);
        }

        #endregion

        #region IEquatable<Curve3D> Members

        /// <summary>
        /// Check if the curves are the same, ignoring the parent or their owner.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ByPointAndVectorLineCurve);
        }

        /// <summary>
        /// Hash the curve.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Identity hash while Equals compares values.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Remove all reference to other objects. 
        /// </summary>
        public override void Unreference(bool inManageUndoRedo)
        {
            // Both references are cleared through the undo-aware setters before the base clears
            // its own.
            SetOrigin(null, inManageUndoRedo);
            SetDirection(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }
        /// <summary>
        /// Gets the reference items.
        /// </summary>
        /// <returns></returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // The base items come first, followed by whichever of origin and direction is not
            // null.
            foreach (var ed in base.GetReferencedItems())
                yield return ed;
            if (origin != null)
                yield return origin;
            if (direction != null)
                yield return direction;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Gets the axis cheked if the curve is valid.
        /// </summary>
        /// <returns></returns>
        protected override Axis GetAxis()
        {
            // The axis is recomputed from the current refs on every call. Requires origin and
            // direction to be non-null.
            var p = origin.Pt;
            var p2 = p + new Vector(direction);
            // A zero-length direction makes the two points coincide, and a null unit vector is
            // returned instead of normalising.
            if (p.CoincidesWith(p2))
                return new Axis(p, UnitVector.NULL);
            else
                return new Axis(p, new UnitVector(p, p2));
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Gets a same basic new copy but with a wide range.
        /// </summary>
        /// <param name="inRange"></param>
        /// <returns></returns>
        public override Curve MakeBasicCopy(Range1D inRange)
        {
            // The copy is a BasicLineCurve built from the ref values at this moment, so it does
            // not follow later changes to the refs.
            var result = new BasicLineCurve(origin.Pt, origin.Pt + new Vector(direction));
            // The 0..length range set by the point constructor is replaced with the requested
            // range.
            result.SetRangeRaw(inRange);
            return result;
        }

        /// <summary>
        /// Reverses the orientation.
        /// </summary>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        public override void ReverseOrientation(bool inManageUndoRedo)
        {
        }

        /// <summary>
        /// Reverse the direction of the curve.
        /// </summary>
        /// <param name="inManageUndoRedo"></param>
        public override void ReverseDirection(bool inManageUndoRedo)
        {
            // The new origin is the old end point. The origin is replaced with a fresh ref so that
            // the old origin object is not modified.
            var nOrigin = origin.Pt + new Vector(direction);
            SetOrigin(new BasicPointRef(nOrigin), inManageUndoRedo);
            // The direction ref itself is reversed in place, so every other user of that ref sees
            // the reversal too.
            direction.Reverse(inManageUndoRedo);
        }

        /// <summary>
        /// Reverse the direction of the curve.
        /// </summary>
        public override void ReverseDirectionRaw()
        {
            var nOrigin = origin.Pt + new Vector(direction);
            SetOriginRaw(new BasicPointRef(nOrigin));
            direction.ReverseRaw();
        }

        /// <summary>
        /// Copies the given curve and apply basis to make it absolute.
        /// </summary>
        /// <param name="inFrame"></param>
        /// <returns></returns>
        public override Curve CopyAbsolute(Frame inFrame)
        {
            // Goes through the private frame constructor, which breaks the links to the shared
            // refs.
            return new ByPointAndVectorLineCurve(this, inFrame);
        }

        /// <summary>
        /// Check if the shapes are similar, ignoring the parent or their owner.
        /// </summary>
        /// <param name="inOther"></param>
        /// <returns></returns>
        public override bool IsSimilar(object inOther)
        {
            var other = inOther as ByPointAndVectorLineCurve;
            if (other == null)
                return false;

            // Similarity compares the referenced objects, while Equals compares ref identity.
            if (!Editable.AreSimilar(origin, other.origin))
                return false;
            if (!Editable.AreSimilar(direction, other.direction))
                return false;

            return base.IsSimilar(other);
        }

        /// <summary>
        /// Check equality between two line curves.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(ByPointAndVectorLineCurve other)
        {
            if (other == null) return false;
            // Compares ref identity: two lines are equal only when they point at the same ref
            // objects.
            if (origin != other.origin) return false;
            if (direction != other.direction) return false;
            return base.Equals(other);
        }

        /// <summary>
        /// Equalise its value with the other line curve.
        /// </summary>
        /// <param name="inOther"></param>
        /// <returns></returns>
        public override bool Equalise(object inOther)
        {
            var curve = inOther as ByPointAndVectorLineCurve;
            if (curve == null)
                return false;

            var result = false;
            if (origin != curve.origin)
            {
                // Assigns through the properties, so the rewiring is recorded for undo/redo and
                // the refs become shared with the other curve.
                Origin = curve.origin;
                result = true;
            }
            if (direction != curve.direction)
            {
                Direction = curve.direction;
                result = true;
            }
            // A non-short-circuit |, so the base equalisation always runs.
            return result | base.Equalise(inOther);
        }
        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        /// <returns></returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        /// <summary>
        /// Get a delegate that can instanciate this type.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Creates a default instance for the known-object factory.
            return delegate { return new ByPointAndVectorLineCurve(); };
        }

        /// <summary>
        /// Get a delegate that can instanciate this type with an IReader parameter.
        /// </summary>
        /// <returns></returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate(IReader reader) { return new ByPointAndVectorLineCurve(reader); };
        }

        [Preserve]
        private static new IEnumerable<Type> GetKnownType()
        {
            // Serializer hook named by the KnownType attribute.
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        
        /// <summary>
        /// Gets all types this instance references.
        /// </summary>
        /// <returns></returns>
        public override Type[] GetKnownTypes()
        {
            return new[]
                {
                    typeof(ByPointAndVectorLineCurve)
                };
        }

        public override object Clone()
        {
            // Clones with null infos, so the clone shares origin and direction with this curve.
            return new ByPointAndVectorLineCurve(this);
        }

        /// <summary>
        /// Copies this element, using copying informations.
        /// </summary>
        /// <param name="inInfos"></param>
        /// <returns></returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new ByPointAndVectorLineCurve(this, inInfos);
        }
        /// <summary>
        /// Replaces the specified other. Generaly used when closing a transaction and replacing the objects by the originals
        /// but in new parents.
        /// Keep care: it is some kind of internal hack not to have to call the constructor for each parent.
        /// </summary>
        /// <param name="inOther">The other.</param>
        /// <param name="inInfos">The infos.</param>
        /// <returns></returns>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            var other = inOther as ByPointAndVectorLineCurve;
            if (other == null)
                return false;

            // Only the type is checked here; the base performs the actual replacement.
            return base.Replace(other, inInfos);
        }
        /// <summary>
        /// Replaces the reference.
        /// </summary>
        /// <param name="inOld">The in old.</param>
        /// <param name="inNew">The in new.</param>
        /// <param name="inInfos">The in infos.</param>
        /// <returns></returns>
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // Both replacements are attempted, even if the first one matched, before the base
            // runs.
            var res1 = inInfos.Replace(this, origin, inOld, inNew, (v, b) => SetOrigin(v, b));
            var res2 = inInfos.Replace(this, direction, inOld, inNew, (v, b) => SetDirection(v, b));
            // The result is true if any of the three calls replaced something.
            return res1 | res2 | base.ReplaceReference(inOld, inNew, inInfos);
        }

        #endregion

        #region Persistence

        /// <summary>
        /// Writes the raw.
        /// </summary>
        /// <param name="inWriter"></param>
        protected override long WriteRaw(IWriter inWriter)
        {
            long res = base.WriteRaw(inWriter);
            // Writes references as addresses rather than values; ReadRaw must restore them in the
            // same order.
            res += inWriter.WriteAddress("Origin", origin);
            res += inWriter.WriteAddress("Direction", direction);
            return res;
        }

        /// <summary>
        /// Reads the raw.
        /// </summary>
        /// <param name="inReader"></param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            inReader.ReadAddress<PointRef>("Origin", this, r => origin = r);
            inReader.ReadAddress<VectorRef>("Direction", this, r => direction = r);
        }

        #endregion
    }
}
