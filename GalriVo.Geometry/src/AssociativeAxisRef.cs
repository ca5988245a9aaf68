using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry
{
    /// <summary>
    /// Represents an axis ref 
    /// </summary>
    [DataContract, KnownType("GetKnownType")]
    public class AssociativeAxisRef : AxisRef, IEquatable<AssociativeAxisRef>
    {
        #region Fields

        /// <summary>
        /// Identifies this type when saving and loading, so changing it would stop files written
        /// with the old value from being matched to this class.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("8EB8C6CC-A647-44CD-96E2-B7D9E3DEDAC6");
        /// <summary>
        /// Modification kind meant for PoRef changes; the setter calls OnAxisChanged instead and
        /// does not read it.
        /// </summary>
        private const PropertyModifications PoRefPM = PropertyModifications.Value;
        private const PropertyModifications VxRefPM = PropertyModifications.Value;

        /// <summary>
        /// Copied by the copy constructor but never refreshed by the PoRef or VxRef setters;
        /// GetGeometry builds a fresh axis each time.
        /// </summary>
        private Axis cacheAxis;
        private PointRef poRef;
        private UnitVectorRef vxRef;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the PoRef.
        /// </summary>
        /// <value>The PoRef.</value>
        [IgnoreEntityFramework, IgnoreDataMember]
        public PointRef PoRef
        {
            get { return poRef; }
            set { SetPoRef(value, true); }
        }

        /// <summary>
        /// Sets the PoRef.
        /// </summary>
        /// <param name="inValue">The in value.</param>
        /// <param name="inManageUndoRedo">Manage undo redo.</param>
        public void SetPoRef(PointRef inValue, bool inManageUndoRedo)
        {
            // SetAddress is handed the current value, so it can record undo/redo and skip the
            // callback when nothing changes.
            SetAddress(poRef, inValue, v =>
            {
                poRef = v;
                // Notifying through OnAxisChanged lets things that depend on this axis see the
                // move of its origin.
                OnAxisChanged(nameof(PoRef));
            }, nameof(PoRef), inManageUndoRedo);
        }

        /// <summary>
        /// Sets the PoRef raw value without undo/redo, property changed notify or anything ...
        /// </summary>
        /// <param name="inValue">The in value.</param>
        public void SetPoRefRaw(PointRef inValue)
        {
            // No undo entry and no notification; callers must raise any change events themselves.
            poRef = inValue;
        }

        /// <summary>
        /// Gets the PoRef id.
        /// </summary>
        /// <value>PoId value.</value>
        [DataMember]
        public int PoId
        {
            get
            {
                // -1 is what gets saved when there is no origin reference.
                if (poRef == null) return -1;
                return poRef.RefId;
            }
            set
            {
                // During loading only an id is known, so ResolveAddress turns it back into the
                // object, possibly later, once that object has been read.
                ResolveAddress<PointRef>(value, poRef, r => { poRef = (PointRef)r; }, nameof(PoRef));
            }
        }

        /// <summary>
        /// Gets or sets the VxRef.
        /// </summary>
        /// <value>The VxRef.</value>
        [IgnoreEntityFramework, IgnoreDataMember]
        public UnitVectorRef VxRef
        {
            get { return vxRef; }
            set { SetVxRef(value, true); }
        }

        /// <summary>
        /// Sets the VxRef.
        /// </summary>
        /// <param name="inValue">The in value.</param>
        /// <param name="inManageUndoRedo">Manage undo redo.</param>
        public void SetVxRef(UnitVectorRef inValue, bool inManageUndoRedo)
        {
            // Works like SetPoRef, but for the direction reference.
            SetAddress(vxRef, inValue, v =>
            {
                vxRef = v;
                OnAxisChanged(nameof(VxRef));
            }, nameof(VxRef), inManageUndoRedo);
        }

        /// <summary>
        /// Sets the VxRef raw value without undo/redo, property changed notify or anything ...
        /// </summary>
        /// <param name="inValue">The in value.</param>
        public void SetVxRefRaw(UnitVectorRef inValue)
        {
            // No undo entry and no notification, just like SetPoRefRaw.
            vxRef = inValue;
        }

        /// <summary>
        /// Gets the VxRef id.
        /// </summary>
        /// <value>VxId value.</value>
        [DataMember]
        public int VxId
        {
            get
            {
                // -1 is saved when there is no direction, which GetGeometry accepts.
                if (vxRef == null) return -1;
                return vxRef.RefId;
            }
            set
            {
                // The same deferred id resolution as PoId, for the direction.
                ResolveAddress<UnitVectorRef>(value, vxRef, r => { vxRef = (UnitVectorRef)r; }, nameof(VxRef));
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AssociativeAxisRef"/> class.
        /// </summary>
        public AssociativeAxisRef()
        {
            // Starts out with the origin at P0 and direction VX, so GetGeometry can run on a new
            // instance without throwing.
            cacheAxis = Axis.OZ;
            poRef = new BasicPointRef(Point.P0);
            vxRef = new UnitVectorRef(UnitVector.VX);
        }

        /// <summary>
        /// Serialize constructor
        /// </summary>
        /// <param name="inReader">Data reader</param>
        protected AssociativeAxisRef(IReader inReader) : base(inReader)
        {
            // Addresses are read in the same order WriteRaw writes them: PoRef first, then VxRef.
            inReader.ReadAddress<PointRef>(nameof(PoRef), this, r => { poRef = r; });
            inReader.ReadAddress<UnitVectorRef>(nameof(VxRef), this, r => { vxRef = r; });
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssociativeAxisRef"/> class.
        /// </summary>
        /// <param name="inAssociativeAxisRef">AssociativeAxisRef to copy</param>
        public AssociativeAxisRef(AssociativeAxisRef inAssociativeAxisRef)
            : this(inAssociativeAxisRef, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssociativeAxisRef"/> class.
        /// </summary>
        /// <param name="inAssociativeAxisRef">AssociativeAxisRef to copy</param>
        /// <param name="inInfos"></param>
        public AssociativeAxisRef(AssociativeAxisRef inAssociativeAxisRef, CopyingInfos inInfos)
            : base(inAssociativeAxisRef, inInfos)
        {
            cacheAxis = inAssociativeAxisRef.cacheAxis;
            // When inInfos is null, the copy shares the same PoRef instance instead of copying it.
            poRef = inInfos != null ? inInfos.Copy(inAssociativeAxisRef.poRef) : inAssociativeAxisRef.poRef; // Do not copy children if null copying info
            // The extra null check on vxRef covers the fact that a null direction is allowed, as
            // GetGeometry shows.
            vxRef = inInfos != null && inAssociativeAxisRef.vxRef != null ? inInfos.Copy(inAssociativeAxisRef.vxRef) : inAssociativeAxisRef.vxRef; // Do not copy children if null copying info
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // The typed Equals compares references by identity, so two axes built from different
            // but matching refs are not equal.
            return Equals(obj as AssociativeAxisRef);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Built from the same references that Equals compares, so equal instances hash alike.
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + (poRef != null ? poRef.GetHashCode() : 0);
                hash = hash * 31 + (vxRef != null ? vxRef.GetHashCode() : 0);
                return hash;
            }
        }

        /// <summary>
        /// Unreference this from other objects.
        /// </summary>
        public override void Unreference(bool inManageUndoRedo)
        {
            // References are cleared before the base runs so that each removal is recorded in the
            // same undo scope.
            SetPoRef(null, inManageUndoRedo);
            SetVxRef(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Return all items referenced by this item.
        /// </summary>
        /// <value>All referenced items.</value>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable e in base.GetReferencedItems()) yield return e;
            // Null references are skipped, so callers never get null items.
            if (poRef != null) yield return poRef;
            if (vxRef != null) yield return vxRef;
        }

        /// <summary>
        /// Gets the geometry.
        /// </summary>
        /// <returns></returns>
        protected override Axis GetGeometry()
        {
            // Without an origin there is no axis, so this throws instead of returning a default.
            if (poRef == null) throw new InvalidOperationException(GetType().FullName + " : Can not get axis if PoRef is null.");
            // With no direction reference, the Axis constructor that takes only a point is used.
            if (vxRef == null) return new Axis(poRef.Pt);
            return new Axis(poRef.Pt, vxRef.UnitVector);
        }

        /// <summary>
        /// Determines whether instance is similar to other instance without equal to.
        /// </summary>
        /// <param name="inOther">The other.</param>
        /// <returns>
        ///     Return true if instance is similar to other instance; otherwise, false.
        /// </returns>
        public override bool IsSimilar(object inOther)
        {
            AssociativeAxisRef other = inOther as AssociativeAxisRef;
            if (other == null) return false;
            // Similarity compares what the refs hold through AreSimilar, while Equals requires the
            // very same instances.
            if (!Editable.AreSimilar(poRef, other.poRef)) return false;
            if (!Editable.AreSimilar(vxRef, other.vxRef)) return false;
            return base.IsSimilar(other);
        }

        /// <summary>
        /// Determines whether the specified other is equal to this instance.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(AssociativeAxisRef other)
        {
            if (other == null) return false;
            if (poRef != other.poRef) return false;
            if (vxRef != other.vxRef) return false;
            return base.Equals(other);
        }

        /// <summary>
        /// Make this equal to other.
        /// </summary>
        /// <param name="inOther">The other.</param>
        /// <returns>Return true if something has changed; otherwise, false.</returns>
        public override bool Equalise(object inOther)
        {
            AssociativeAxisRef other = inOther as AssociativeAxisRef;
            if (other == null) return false;
            bool result = false;
            if (poRef != other.poRef)
            {
                // Goes through the property setter, so each change gets its own undo entry and
                // notification.
                PoRef = other.poRef;
                result = true;
            }
            if (vxRef != other.vxRef)
            {
                VxRef = other.vxRef;
                result = true;
            }
            // The non-short-circuit | makes sure the base Equalise always runs, even when a
            // reference already changed.
            return result | base.Equalise(inOther);
        }

        /// <summary>
        /// Gets the known type of this item.
        /// </summary>
        /// <returns>All known object types.</returns>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // Lets the data contract serializer know every registered type, since PoRef and VxRef
            // may hold any PointRef subtype.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets a unique identifier for the type of this class.
        /// </summary>
        /// <returns>A unique identifier.</returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the instantiate known object delegate.
        /// </summary>
        /// <returns>The instantiate known object delegate.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Used by the factory to create a default instance before ReadRaw fills it in.
            return () => new AssociativeAxisRef();
        }

        /// <summary>
        /// Gets the instantiate with reader known object delegate.
        /// </summary>
        /// <returns>The instantiate with reader known object delegate.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new AssociativeAxisRef(reader);
        }

        /// <summary>
        /// Gets the known object types this object contains.
        /// This method is used to register all know object types.
        /// </summary>
        /// <returns>all types.</returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[]
                {
                    typeof (AssociativeAxisRef)
                };
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            return new AssociativeAxisRef(this);
        }

        /// <summary>
        /// Copies the specified in infos.
        /// </summary>
        /// <param name="inInfos">The in infos.</param>
        /// <returns></returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new AssociativeAxisRef(this, inInfos);
        }

        /// <summary>
        /// Replaces other by this.
        /// </summary>
        /// <param name="inOther">The other.</param>
        /// <param name="inInfos">The Infos.</param>
        /// <returns></returns>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            AssociativeAxisRef other = inOther as AssociativeAxisRef;
            if (other == null) return false;
            // Only checks the type; the references themselves are swapped in ReplaceReference.
            return base.Replace(other, inInfos);
        }

        /// <summary>
        /// Replaces all instances of old reference by new reference.
        /// </summary>
        /// <param name="inOld">The in old.</param>
        /// <param name="inNew">The in new.</param>
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // Each reference is checked separately, and a match is set through its setter with the
            // undo flag that inInfos chooses.
            bool result = inInfos.Replace(this, poRef, inOld, inNew, (v, b) => { SetPoRef(v, b); });
            result |= inInfos.Replace(this, vxRef, inOld, inNew, (v, b) => { SetVxRef(v, b); });
            return result | base.ReplaceReference(inOld, inNew, inInfos);
        }

        #endregion

        #region Read/Write method

        /// <summary>
        /// Write instance to inWriter.
        /// </summary>
        /// <param name="inWriter">The in writer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            // The base data is written first; ReadRaw and the reader constructor depend on this
            // order.
            long nb = base.WriteRaw(inWriter);
            nb += inWriter.WriteAddress(nameof(PoRef), poRef);
            nb += inWriter.WriteAddress(nameof(VxRef), vxRef);
            return nb;
        }

        /// <summary>
        /// Read instance to inReader.
        /// </summary>
        /// <param name="inReader">The in reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            inReader.ReadAddress<PointRef>(nameof(PoRef), this, v => { poRef = v; });
            inReader.ReadAddress<UnitVectorRef>(nameof(VxRef), this, v => { vxRef = v; });
        }
        #endregion
    }
}
