using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry {
    /// <summary>
    /// Represents a frame that serializes itself from types.
    /// </summary>
    [DataContract]
    [KnownType(@"GetKnownType")]
    public abstract partial class PlaneRef
        : Referenceable
        , IPlane
        , IPlaneRefProvider
        , IEquatable<PlaneRef> {
        #region Init

        /// <summary>
        /// Gets the plane caught this reference.
        /// </summary>
        /// <returns>The plane.</returns>
        public abstract Plane GetPlane();

        #endregion

        #region Properties

        /// <summary>
        /// Gets the plane.
        /// </summary>
        /// <value>
        /// The plane.
        /// </value>
        public Plane Pl {
            // Every property below calls GetPlane again; nothing is cached.
            get { return this.GetPlane(); }
        }

        /// <summary>
        /// Gets the position.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        public Point Po {
            get { return this.GetPlane().Po; }
        }

        /// <summary>
        /// Gets the X (Vx) direction.
        /// </summary>
        /// <value>
        /// The X direction.
        /// </value>
        public UnitVector Vx {
            get { return this.GetPlane().Vx; }
        }

        /// <summary>
        /// Gets the Y vector.
        /// </summary>
        /// <value>
        /// The Y vector.
        /// </value>
        public UnitVector Vy {
            get { return this.GetPlane().Vy; }
        }

        /// <summary>
        /// Gets the Z vector.
        /// </summary>
        /// <value>
        /// The Z vector.
        /// </value>
        public UnitVector Vz {
            get { return this.GetPlane().Vz; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaneRef"/> class.
        /// </summary>
        protected PlaneRef() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaneRef"/> class.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected PlaneRef(IReader inReader)
            : base(inReader) {
            // No need to read, it's read by derived classes.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaneRef" /> class.
        /// </summary>
        /// <param name="inPlaneRef">The plane reference.</param>
        /// <param name="inInfos">The copying informations.</param>
        protected PlaneRef(PlaneRef inPlaneRef, CopyingInfos inInfos)
            : base(inPlaneRef, inInfos) {
        }
        #endregion

        #region Object methods

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj) {
            // A null or a non-PlaneRef becomes null through the as-cast, which Equals(PlaneRef)
            // turns into false.
            return this.Equals(obj as PlaneRef);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode() {
            return base.GetHashCode();
        }
        #endregion

        #region I***Provider Members

        /// <summary>
        /// Gets the provided geometry types.
        /// </summary>
        /// <value>
        /// The types.
        /// </value>
        public GeometryProviderTypes GeometryTypes {
            // Advertises both directions and a plane; HasDirection and HasPlane must agree with
            // this.
            get { return GeometryProviderTypes.Direction | GeometryProviderTypes.Plane; }
        }

        /// <summary>
        /// Determines whether a direction of the specified type is available.
        /// </summary>
        /// <param name="inDirectionType">Type of the direction.</param>
        /// <returns>
        /// <c>true</c> if a direction is available; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool HasDirection(ProvidedDirectionType inDirectionType) {
            // Every direction type is reported as available; overrides that restrict this should
            // also restrict GetRelativeDirection.
            return true;
        }

        /// <summary>
        /// Determines whether a plane of the specified type is available.
        /// </summary>
        /// <param name="inPlaneType">The type.</param>
        /// <returns>
        ///   <c>true</c> if there is a plane; otherwise, <c>false</c>.
        /// </returns>
        public abstract bool HasPlane(ProvidedPlaneType inPlaneType);

        /// <summary>
        /// Gets a value indicating whether this <see cref="IPlaneProvider"/> is the result of a spatial mapping.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is the result of a spatial mapping; otherwise, <c>false</c>.
        /// </value>
        public abstract bool IsSpatialMappingResult { get; }

        /// <summary>
        /// Gets a relative direction of the specified type.
        /// Throws an exception if the direction is not available.
        /// </summary>
        /// <param name="inDirectionType">Type of the direction.</param>
        /// <param name="outOrigin">The origin of the vector.</param>
        /// <returns>
        /// The requested direction.
        /// </returns>
        public virtual UnitVector GetRelativeDirection(ProvidedDirectionType inDirectionType, out Point outOrigin) {
            // Directions come from the plane's frame. The origin is always that frame's origin.
            Frame frame = this.Pl.Frame;
            outOrigin = frame.Po;
            switch (inDirectionType) {
            case ProvidedDirectionType.PositiveX:
                return frame.Vx;
            case ProvidedDirectionType.NegativeX:
                return -frame.Vx;
            case ProvidedDirectionType.PositiveY:
                return frame.Vy;
            case ProvidedDirectionType.NegativeY:
                return -frame.Vy;
            case ProvidedDirectionType.NegativeZ:
                return -frame.Vz;
            // Any type not listed, including PositiveZ, returns Vz, so this base version never
            // throws.
            default:
                return frame.Vz;
            }
        }

        /// <summary>
        /// Gets the relative plane.
        /// Throws an exception if the plane is not available.
        /// If the precise plane cannot be OKABLE, it uses the given tolerance in order to get an approximate plane.
        /// </summary>
        /// <param name="inPlaneType">The requested plane.</param>
        /// <returns>The plane.</returns>
        public abstract Plane GetRelativePlane(ProvidedPlaneType inPlaneType);

        /// <summary>
        /// Gets a bounded plane. If the requested type of plane cannot be OKABLE, it uses the given tolerance in order to approximate a plane.
        /// </summary>
        /// <param name="inPlaneType">The requested plane.</param>
        /// <param name="inLinearTolerance">The linear tolerance.</param>
        /// <param name="inAngularTolerance">The angular tolerance.</param>
        /// <returns>The plane.</returns>
        public abstract BoundedPlane GetRelativeBoundedPlane(ProvidedPlaneType inPlaneType, double inLinearTolerance, double inAngularTolerance);
        #endregion

        #region Methods

        /// <summary>
        /// Creates a new anonymous Frame on the same frame.
        /// </summary>
        /// <returns>The anonymous framon.</returns>
        public virtual PlaneRef MakeBasicCopy() {
            // The copy is built from the plane value at call time and does not follow later
            // changes.
            return new BasicPlaneRef(this.GetPlane());
        }

        /// <summary>
        /// Converts a relative parameter to its absolute value.
        /// </summary>
        /// <param name="inPoint">The relative point.</param>
        /// <returns>The relative point.</returns>
        public Point ToAbsolute(Point inPoint) {
            // Conversions below use the plane returned by GetPlane at each call.
            return this.GetPlane().ToAbsolute(inPoint);
        }

        /// <summary>
        /// Converts a relative parameter to its absolute value.
        /// </summary>
        /// <param name="inV">The relative vector.</param>
        /// <returns>The relative vector.</returns>
        public Vector ToAbsolute(Vector inV) {
            return this.GetPlane().ToAbsolute(inV);
        }

        /// <summary>
        /// Converts a relative parameter to its absolute value.
        /// </summary>
        /// <param name="inV">The relative direction.</param>
        /// <returns>The relative direction.</returns>
        public UnitVector ToAbsolute(UnitVector inV) {
            return this.GetPlane().ToAbsolute(inV);
        }

        /// <summary>
        /// Converts an absolute point to its relative value.
        /// </summary>
        /// <param name="inP">The point.</param>
        /// <returns>The point.</returns>
        public Point ToRelative(Point inP) {
            // Inverse of ToAbsolute, using the same plane returned by GetPlane.
            return this.GetPlane().ToRelative(inP);
        }

        /// <summary>
        /// Converts an absolute point to its relative value.
        /// </summary>
        /// <param name="inV">The vector.</param>
        /// <returns>The vector.</returns>
        public Vector ToRelative(Vector inV) {
            return this.GetPlane().ToRelative(inV);
        }

        /// <summary>
        /// Converts an absolute point to its relative value.
        /// </summary>
        /// <param name="inV">The direction.</param>
        /// <returns>The direction.</returns>
        public UnitVector ToRelative(UnitVector inV) {
            return this.GetPlane().ToRelative(inV);
        }
        #endregion

        #region Similarity & Equalisation

        /// <summary>
        /// Determines whether the specified <paramref name="inOther"/> object is similar.
        /// </summary>
        /// <param name="inOther">The other.</param>
        /// <returns>
        /// <c>true</c> if similar; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsSimilar(object inOther) {
            // Non-PlaneRef values are rejected here; the rest of the comparison is left to the
            // base.
            PlaneRef other = inOther as PlaneRef;
            if (other == null) {
                return false;
            }

            return base.IsSimilar(other);
        }

        /// <summary>
        /// Check for equality.
        /// </summary>
        /// <param name="other">An object to compare to.</param>
        /// <returns>True or false.</returns>
        public bool Equals(PlaneRef other) {
            // Null gives false; otherwise equality is decided by the base class.
            if (other == null) {
                return false;
            }

            return base.Equals(other);
        }

        /// <summary>
        /// Equalises the specified <paramref name="inOther"/> object with this representation.
        /// </summary>
        /// <param name="inOther">The other instance.</param>
        /// <returns>
        /// A value indicating whether this instance has changed.
        /// </returns>
        public override bool Equalise(object inOther) {
            // A non-PlaneRef leaves this instance unchanged, so false is returned.
            PlaneRef other = inOther as PlaneRef;
            if (other == null) {
                return false;
            }

            return base.Equalise(inOther);
        }
        #endregion

        /// <summary>
        /// Get know type.
        /// </summary>
        /// <returns>
        /// The know type.
        /// </returns>
        [Preserve]
        static new IEnumerable<Type> GetKnownType() {
            // The new keyword hides the base known-type provider for this data contract; it needs
            // ApplicationContext.Current to be set.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets the known types.
        /// </summary>
        /// <returns>
        /// The known types.
        /// </returns>
        public override Type[] GetKnownTypes() {
            // Lists only PlaneRef itself; derived types are found through the factory.
            return new Type[] { typeof(PlaneRef) };
        }
    }
}
