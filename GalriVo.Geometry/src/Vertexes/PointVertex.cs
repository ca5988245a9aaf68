using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Vertexes
{
    /// <summary>
    /// A vertex whose position comes from a referenced PointRef rather than from its own
    /// coordinates.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    [System.Diagnostics.DebuggerDisplay("PointVertex Location={Location.GetPoint()}")]
    public class PointVertex : Vertex, IEquatable<PointVertex>
    {
        private static readonly Guid TypeIdentifier = new Guid("96CC8E70-7FA3-4032-990A-FA4EA02EF3C0");

        /// <summary>
        /// Modification flag sent with property-changed notifications for Location, so listeners
        /// can tell a moved location apart from other changes.
        /// </summary>
        private const PropertyModifications LocationPM = PropertyModifications.Custom1;

        private PointRef location;

        /// <summary> Gets or sets the property value </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public PointRef Location
        {
            get { return location; }
            set
            {
                SetLocation(value, true);
            }
        }

        /// <summary> Sets the Location property value </summary>
        public void SetLocation(PointRef inValue, Boolean inManageUndoRedo)
        {
            // SetAddress wraps the assignment, so the event is only raised through this setter
            // path; with inManageUndoRedo the change is recorded for undo and redo.
            SetAddress(location, inValue, v =>
            {
                location = v;
                OnPropertyChanged(nameof(Location), LocationPM);
            }, nameof(Location), inManageUndoRedo);
        }

        /// <summary>
        /// Sets value without any modification event rising, validation or anything else.
        /// Useful when reading an object (value is not listened yet) and used by generated code.
        /// </summary>
        /// <param name="inValue">The new value.</param>
        public void SetLocationRaw(PointRef inValue)
        {
            // Skips events and undo; intended only while reading or from generated code, before
            // anything listens to this object.
            location = inValue;
        }

        /// <summary>
        /// Gets or sets the Location AddressA referenced Id.
        /// </summary>
        [DataMember]
        public Int32 LocationId
        {
            // A null location is stored as -1. On write the setter resolves the id back to a
            // PointRef by reference rather than by value.
            get { return location != null ? location.RefId : -1; }
            set
            {
                ResolveAddress(value, location, r => location = (PointRef)r, nameof(Location));
            }
        }

        #region Ctor

        /// <summary>
        /// Default Ctor.
        /// </summary>
        public PointVertex()
        {
            // The parameterless constructor gives a default point, so GetPoint works on a fresh
            // instance; the PointRef constructor may leave location null.
            location = new BasicPointRef();
        }

        /// <summary>
        /// Default Ctor.
        /// </summary>
        public PointVertex(Double inX, Double inY, Double inZ)
        {
            location = new BasicPointRef(inX, inY, inZ);
        }

        /// <summary>
        /// Default Ctor.
        /// </summary>
        public PointVertex(PointRef inLocation)
        {
            location = inLocation;
        }

        /// <summary>
        /// Private Ctor for serialisation.
        /// </summary>
        protected PointVertex(IReader inReader)
            : base(inReader)
        {
            // The address may be filled in after construction through the callback, once the
            // referenced point has been read.
            inReader.ReadAddress<PointRef>(nameof(Location), this, r => location = r);
        }

        /// <summary>
        /// Copying Ctor.
        /// </summary>
        /// <param name="inPointVertex">Copied vertex.</param>
        public PointVertex(PointVertex inPointVertex)
            : this(inPointVertex, null)
        {
        }

        /// <summary>
        /// Copying Ctor.
        /// </summary>
        /// <param name="inPointVertex">Copied vertex.</param>
        /// <param name="inInfos">Copying infos.</param>
        public PointVertex(PointVertex inPointVertex, CopyingInfos inInfos)
            : base(inPointVertex, inInfos)
        {
            // With copying infos the point is copied through them, so copies that share a point
            // keep sharing one copy. Without infos the copy shares the same PointRef instance as
            // the source.
            location = inInfos != null && inPointVertex.location != null ? inInfos.Copy(inPointVertex.location) : inPointVertex.location;
        }

        #endregion Ctor

        #region Object Redefined Methods

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            return Equals(obj as PointVertex);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override Int32 GetHashCode()
        {
            // Equals compares the location by reference plus base state, while the hash comes from
            // the base object.
            return base.GetHashCode();
        }

        #endregion Object Redefined Methods

        #region Referenceable

        /// <summary>
        /// Unreference this object.
        /// </summary>
        /// <param name="inManageUndoRedo">Whether the unreference will erase any undo/redo command</param>
        public override void Unreference(Boolean inManageUndoRedo)
        {
            // Clearing the location releases the point reference before the base class
            // unreferences this object.
            SetLocation(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        #endregion Referenceable

        #region IVertex

        /// <summary>
        /// Gets this provider point.
        /// </summary>
        public override Point GetPoint()
        {
            // Throws if location is null, for example after Unreference; check HasPoint first.
            return location.GetPoint();
        }

        /// <summary>
        /// Gets this provider relative point.
        /// </summary>
        public override Point GetRelativePoint(ProvidedPointType inPointType)
        {
            return location.GetRelativePoint(inPointType);
        }

        #endregion IVertex

        #region IEditable

        /// <summary>
        /// Gets the referenced items list.
        /// </summary>
        /// <returns>The referenced items list.</returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Base items are listed first, then the location when present, so editors treat the
            // point as a dependency of this vertex.
            foreach (var item in base.GetReferencedItems())
            {
                yield return item;
            }

            if (location != null)
            {
                yield return location;
            }
        }

        #endregion IEditable

        #region ISimilar

        /// <summary>
        /// Compare similarity with other object.
        /// </summary>
        public override Boolean IsSimilar(Object inOther)
        {
            if (!(inOther is PointVertex other))
            {
                return false;
            }

            if (!Editable.AreSimilar(location, other.location))
            {
                return false;
            }

            return base.IsSimilar(other);
        }

        #endregion ISimilar

        #region IEquatable

        /// <summary>
        /// Returns a value indicating whether this instance is equal to a specified 
        /// object.
        /// </summary>
        /// <param name="other"> An object to compare to this instance.</param>
        /// <returns> 
        /// true if obj is an instance of and equals the value of this instance; otherwise, false.
        /// </returns>
        public Boolean Equals(PointVertex other)
        {
            if (other == null)
            {
                return false;
            }

            // Location is compared by reference, not by coordinates; IsSimilar is the
            // coordinate-aware comparison.
            if (location != other.location)
            {
                return false;
            }

            return base.Equals(other);
        }

        #endregion IEquatable

        #region IEqualisable

        /// <summary>
        /// Equalises this instance with another instance.
        /// </summary>
        public override Boolean Equalise(Object inOther)
        {
            var other = inOther as PointVertex;
            if (other == null)
            {
                return false;
            }

            Boolean res = false;
            if (location != other.location)
            {
                // Goes through the property setter, so the change raises events and is recorded
                // for undo.
                Location = other.location;
                res = true;
            }

            // The non-short-circuit | makes sure the base equalisation always runs.
            return res | base.Equalise(inOther);
        }

        #endregion IEqualisable

        #region IKnownObject

        /// <summary>
        /// Get Known types
        /// </summary>
        /// <returns>Return known types</returns>
        [Preserve]
        private new static IEnumerable<Type> GetKnownType()
        {
            return Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets type identifier.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets delegate which instanciate this known object.
        /// </summary>
        /// <returns>Delegate which instanciate this known object.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () =>
            {
                return new PointVertex();
            };
        }

        /// <summary>
        /// Gets delegate which instanciate this known object with a <see cref="IReader"/>.
        /// </summary>
        /// <returns>Delegate which instanciate this known object with a reader.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) =>
            {
                return new PointVertex(reader);
            };
        }

        /// <summary>
        /// Gets types that are known by this instance. 
        /// </summary>
        /// <returns> All know types </returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(PointVertex) };
        }

        #endregion IKnownObject

        #region ICloneable

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns> Return clone </returns>
        public override Object Clone()
        {
            return new PointVertex(this);
        }

        #endregion ICloneable

        #region ICopyable

        /// <summary>
        /// Copy this instance.
        /// </summary>
        /// <param name="inInfos">Copying infos.</param>
        /// <returns>A copy of this instance.</returns>
        public override Object Copy(CopyingInfos inInfos)
        {
            return new PointVertex(this, inInfos);
        }

        #endregion ICopyable

        #region IReplaceable(s)

        /// <summary>
        /// Replaces values by other's.
        /// </summary>
        /// <param name="inOther">Other to replace from.</param>
        /// <param name="inInfos">Replacing infos.</param>
        /// <returns>True if at least one value has been replaced, false otherwise.</returns>
        public override Boolean Replace(Object inOther, ReplacingInfos inInfos)
        {
            if (!(inOther is PointVertex other))
            {
                return false;
            }

            // Location is not replaced here; point references change through ReplaceReference
            // instead.
            return base.Replace(other, inInfos);
        }

        /// <summary>
        /// Replace address referenced item by another.
        /// </summary>
        /// <param name="inOld">Referenceable old value.</param>
        /// <param name="inNew">Referenceable new value.</param>
        /// <param name="inInfos">Replacing infos.</param>
        /// <returns>True if at least one value has been replaced, false otherwise.</returns>
        public override Boolean ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // Swaps location when it is the old referenceable; the setter keeps undo and change
            // events in effect.
            Boolean res = inInfos.Replace(this, location, inOld, inNew, (v, b) => SetLocation(v, b));

            return res | base.ReplaceReference(inOld, inNew, inInfos);
        }

        #endregion IReplaceable(s)

        #region IPointRefProvider

        /// <summary>
        /// Gets whether this provider provides the point of the specified type.
        /// </summary>
        /// <param name="inPointType">Point type.</param>
        /// <returns>True if this provider provides the point, false otherwise.</returns>
        public override Boolean HasPoint(ProvidedPointType inPointType)
        {
            // Only the standard point type is provided, and only while a location exists that
            // provides it too.
            return inPointType == ProvidedPointType.Standard && location != null && location.HasPoint(inPointType);
        }

        #endregion IPointRefProvider

        #region IWritable

        /// <summary>
        /// Write raw members of this instance.
        /// </summary>
        /// <param name="inWriter">Writer to use.</param>
        /// <returns>Bytes writed.</returns>
        protected override Int64 WriteRaw(IWriter inWriter)
        {
            Int64 res = base.WriteRaw(inWriter);
            res += inWriter.WriteAddress(nameof(Location), location);
            return res;
        }

        /// <summary>
        /// Read raw members of this instance.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Must read after base.ReadRaw, matching the write order in WriteRaw.
            inReader.ReadAddress<PointRef>(nameof(Location), this, r => location = r);
        }

        #endregion IWritable
    }
}
