using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Representations;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry {
    /// <summary>
    /// Represents a frame that serializes itself from types.
    /// </summary>
    [DataContract]
    [KnownType(@"GetKnownType")]
    public abstract partial class FrameRef
        : Referenceable
        , IDirectionRefProvider
        , IFrame
        , IRepresentationItem
        , IEquatable<FrameRef> {

        /// <summary>
        /// Gets the defined transformation.
        /// </summary>
        /// <returns>
        /// The defined transformation.
        /// </returns>
        public Frame GetItemDefinedTransformationFrame() {
            // Returns whatever GetFrame gives at call time; nothing is cached here.
            return this.GetFrame();
        }

        #region Init

        /// <summary>
        /// Gets the frame.
        /// </summary>
        /// <returns>The frame.</returns>
        protected abstract Frame GetFrame();

        /// <summary>
        /// Gets a value indicating whether this instance is basic.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is basic; otherwise, <c>false</c>.
        /// </value>
        public abstract bool IsBasic { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is a constrains provider.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is a constrains provider; otherwise, <c>false</c>.
        /// </value>
        public abstract IConstrainsProvider IsConstrainsProvider { get; }

        /// <summary>
        /// Creates the macro action.
        /// </summary>
        /// <param name="inPositionableSceneObject">The positionable scene object.</param>
        /// <returns>
        /// The macro action.
        /// </returns>
        public abstract IFrameRefMacroAction CreateMacroAction(IPositionableSceneObject inPositionableSceneObject);

        #endregion

        #region Properties

        /// <summary>
        /// Gets the frame.
        /// </summary>
        /// <value>
        /// The frame.
        /// </value>
        public Frame Fr {
            // Every property below calls GetFrame again, so values follow changes in the derived
            // class immediately.
            get { return this.GetFrame(); }
        }

        /// <summary>
        /// Gets the position.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        public Point Po {
            get { return this.GetFrame().Po; }
        }

        /// <summary>
        /// Gets the X (Vx) direction.
        /// </summary>
        /// <value>
        /// The X direction.
        /// </value>
        public UnitVector Vx {
            get { return this.GetFrame().Vx; }
        }

        /// <summary>
        /// Gets the Y (Vy) direction.
        /// </summary>
        /// <value>
        /// The Y direction.
        /// </value>
        public UnitVector Vy {
            get { return this.GetFrame().Vy; }
        }

        /// <summary>
        /// Gets the Z (Vz) direction.
        /// </summary>
        /// <value>
        /// The Z direction.
        /// </value>
        public UnitVector Vz {
            get { return this.GetFrame().Vz; }
        }

        /// <summary>
        /// Gets the X axis.
        /// </summary>
        /// <value>
        /// The X axis.
        /// </value>
        public Axis Ax {
            // Each axis starts at the frame origin and runs along one frame direction. GetFrame is
            // called twice per access.
            get { return new Axis(this.GetFrame().Po, this.GetFrame().Vx); }
        }

        /// <summary>
        /// Gets the Y axis.
        /// </summary>
        /// <value>
        /// The Y axis.
        /// </value>
        public Axis Ay {
            get { return new Axis(this.GetFrame().Po, this.GetFrame().Vy); }
        }

        /// <summary>
        /// Gets the Z axis.
        /// </summary>
        /// <value>
        /// The Z axis.
        /// </value>
        public Axis Az {
            get { return new Axis(this.GetFrame().Po, this.GetFrame().Vz); }
        }

        /// <summary>
        /// Gets the Xy (Vx Vy) plane.
        /// </summary>
        /// <value>
        /// The Xy plane.
        /// </value>
        public Plane Pxy {
            // The Xy plane is taken from the frame.
            get { return this.GetFrame().Pxy; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameRef"/> class.
        /// </summary>
        protected FrameRef() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameRef"/> class.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected FrameRef(IReader inReader)
            : base(inReader) {
            // No need to read, it's read by derived classes.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameRef" /> class.
        /// </summary>
        /// <param name="inFrameRef">The frame reference.</param>
        /// <param name="inInfos">The copying informations.</param>
        protected FrameRef(FrameRef inFrameRef, CopyingInfos inInfos)
            : base(inFrameRef, inInfos) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameRef" /> class.
        /// </summary>
        /// <param name="inDocument">The document.</param>
        /// <param name="inMacroAction">The macro action.</param>
        protected FrameRef(IDocument inDocument, IFrameRefMacroAction inMacroAction)
            : base(inDocument, inMacroAction) {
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
            // A null or a non-FrameRef becomes null through the as-cast, which Equals(FrameRef)
            // turns into false.
            return this.Equals(obj as FrameRef);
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
            // Advertises both directions and a frame; HasDirection and GetRelativeDirection must
            // stay consistent with this.
            get { return GeometryProviderTypes.Direction | GeometryProviderTypes.Frame; }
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
        /// Gets a relative direction of the specified type.
        /// Throws an exception if the direction is not available.
        /// </summary>
        /// <param name="inDirectionType">Type of the direction.</param>
        /// <param name="outOrigin">The origin of the vector.</param>
        /// <returns>
        /// The requested direction.
        /// </returns>
        public virtual UnitVector GetRelativeDirection(ProvidedDirectionType inDirectionType, out Point outOrigin) {
            // The origin is always the frame origin. Any type not listed, including PositiveZ,
            // returns Vz, so this base version never throws.
            Frame frame = this.Fr;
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
            default:
                return frame.Vz;
            }
        }

        /// <summary>
        /// Gets an absolute direction of the specified type.
        /// Throws an exception if the direction is not available.
        /// </summary>
        /// <param name="inDirectionType">Type of the direction.</param>
        /// <param name="outOrigin">The origin of the vector.</param>
        /// <returns>
        /// The requested direction.
        /// </returns>
        public virtual UnitVector GetAbsoluteDirection(ProvidedDirectionType inDirectionType, out Point outOrigin) {
            // The base treats the relative and absolute directions as the same; derived classes
            // override one or both when they differ.
            return this.GetRelativeDirection(inDirectionType, out outOrigin);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Ons the frame changed.
        /// </summary>
        /// <param name="inPropertyName">Name of the in property.</param>
        protected virtual void OnFrameChanged(string inPropertyName) {
            // Every property from Fr to Pxy is computed from the frame, so all of them are raised
            // together. A new frame-derived property must be added to this list.
            this.OnPropertyChanged(inPropertyName, PropertyModifications.ModifiesValue);
            this.OnPropertyChanged("Fr", PropertyModifications.All);
            this.OnPropertyChanged("Po", PropertyModifications.All);
            this.OnPropertyChanged("Vx", PropertyModifications.All);
            this.OnPropertyChanged("Vy", PropertyModifications.All);
            this.OnPropertyChanged("Vz", PropertyModifications.All);
            this.OnPropertyChanged("Ax", PropertyModifications.All);
            this.OnPropertyChanged("Ay", PropertyModifications.All);
            this.OnPropertyChanged("Az", PropertyModifications.All);
            this.OnPropertyChanged("Pxy", PropertyModifications.All);
        }
        #endregion

        #region Editable Methods

        /// <summary>
        /// Gets a value indicating whether this instance can set the origin. 
        /// </summary>
        public virtual bool CanSetPo {
            // Frames cannot be edited through the base class, and SetPo does nothing here.
            get { return false; }
        }

        /// <summary>
        /// Sets the origin.
        /// </summary>
        /// <param name="inOrigin">The origin.</param>
        public virtual void SetPo(Point inOrigin) {
        }

        /// <summary>
        /// Gets a value indicating whether this instance can set the frame.
        /// </summary>
        public virtual bool CanSetFr {
            // Likewise, SetFr and SetFrRaw do nothing unless a derived class allows editing.
            get { return false; }
        }

        /// <summary>
        /// Sets the frame.
        /// </summary>
        /// <param name="inFrame">The new frame.</param>
        /// <param name="inManageUndoRedo">Set to <c>true</c> to let the frame reference manage its own undo redo.</param>
        public virtual void SetFr(Frame inFrame, bool inManageUndoRedo) {
        }

        /// <summary>
        /// Sets the frame, avoiding to fire events of undo/redo manager if needed.
        /// </summary>
        /// <param name="inFrame">The frame.</param>
        public virtual void SetFrRaw(Frame inFrame) {
        }

        /// <summary>
        /// Creates a new anonymous Frame on the same frame.
        /// </summary>
        /// <returns>The anonymous framon.</returns>
        public virtual FrameRef MakeBasicCopy() {
            // The copy is built from the frame value at call time and does not track this
            // reference afterwards.
            return new BasicFrameRef(this.GetFrame());
        }
        #endregion

        #region Geometry Methods

        /// <summary>
        /// Gets the point which has its coordinates [inX] [inY] [inZ], relating to the current frame.
        /// </summary>
        /// <param name="inX">in x.</param>
        /// <param name="inY">in y.</param>
        /// <param name="inZ">in z.</param>
        /// <returns>
        /// The location of a position defined in the frame, but relative to the reference frame.
        /// </returns>
        public Point GetPoint(double inX, double inY, double inZ) {
            // The coordinates are read along this frame's axes.
            return this.GetFrame().GetPoint(inX, inY, inZ);
        }

        /// <summary>
        /// Gets the absolute point.
        /// </summary>
        /// <param name="inPoint">The point.</param>
        /// <returns>
        /// The point.
        /// </returns>
        public Point GetPoint(Point inPoint) {
            return this.GetFrame().GetPoint(inPoint);
        }

        /// <summary>
        /// Gets the point which has its polar coordinates [R] [phi], relating to the current frame.
        /// </summary>
        /// <param name="inR">The R.</param>
        /// <param name="inA">The phi.</param>
        /// <returns>
        /// The location of a position defined in the frame, but relative to the reference frame.
        /// </returns>
        public Point GetPolarPoint(double inR, double inA) {
            return this.GetFrame().GetPolarPoint(inR, inA);
        }

        /// <summary>
        /// Gets the point which has its cylindrical coordinates [R] [phi] [Z], relating to the current frame.
        /// </summary>
        /// <param name="inR">The R.</param>
        /// <param name="inA">The phi.</param>
        /// <param name="inZ">The Z.</param>
        /// <returns>
        /// The location of a position defined in the frame, but relative to the reference frame.
        /// </returns>
        public Point GetCylindricalPoint(double inR, double inA, double inZ) {
            return this.GetFrame().GetCylindricalPoint(inR, inA, inZ);
        }

        /// <summary>
        /// Gets the point which has its spherical coordinates [R] [Phi] [Theta], relating to the current frame.
        /// </summary>
        /// <param name="inR">The R.</param>
        /// <param name="inPhi">The phi in radians.</param>
        /// <param name="inTheta">The theta in radians.</param>
        /// <returns>
        /// The location of a position defined in the frame, but relative to the reference frame.
        /// </returns>
        public Point GetSphericalPoint(double inR, double inPhi, double inTheta) {
            // Phi and theta are in radians.
            return this.GetFrame().GetSphericalPoint(inR, inPhi, inTheta);
        }

        /// <summary>
        /// Gets the vector which has its coordinates [X] [Y] [Z], relating to the current frame.
        /// </summary>
        /// <param name="inX">x.</param>
        /// <param name="inY">y.</param>
        /// <param name="inZ">z.</param>
        /// <returns>
        /// The vector.
        /// </returns>
        public Vector GetVector(double inX, double inY, double inZ) {
            return this.GetFrame().GetVector(inX, inY, inZ);
        }

        /// <summary>
        /// Gets the absolute vector.
        /// </summary>
        /// <param name="inVector">The vector.</param>
        /// <returns>
        /// The vector.
        /// </returns>
        public Vector GetVector(Vector inVector) {
            return this.GetFrame().GetVector(inVector);
        }

        /// <summary>
        /// Converts a relative parameter to its absolute value.
        /// </summary>
        /// <param name="inPoint">The relative point.</param>
        /// <returns>The relative point.</returns>
        public Point ToAbsolute(Point inPoint) {
            // All conversions below go through the frame returned by GetFrame at each call.
            return this.GetFrame().ToAbsolute(inPoint);
        }

        /// <summary>
        /// Converts a relative parameter to its absolute value.
        /// </summary>
        /// <param name="inV">The relative vector.</param>
        /// <returns>The relative vector.</returns>
        public Vector ToAbsolute(Vector inV) {
            return this.GetFrame().ToAbsolute(inV);
        }

        /// <summary>
        /// Converts a relative parameter to its absolute value.
        /// </summary>
        /// <param name="inV">The relative direction.</param>
        /// <returns>The relative direction.</returns>
        public UnitVector ToAbsolute(UnitVector inV) {
            return this.GetFrame().ToAbsolute(inV);
        }

        /// <summary>
        /// Converts a relative parameter to its absolute value.
        /// </summary>
        /// <param name="inPl">The plane.</param>
        /// <returns>The plane.</returns>
        public Plane ToAbsolute(Plane inPl) {
            return this.GetFrame().ToAbsolute(inPl);
        }

        /// <summary>
        /// Converts a relative parameter to its absolute value.
        /// </summary>
        /// <param name="inFr">The frame.</param>
        /// <returns>The frame.</returns>
        public Frame ToAbsolute(Frame inFr) {
            return this.GetFrame().ToAbsolute(inFr);
        }

        /// <summary>
        /// Converts an absolute point to its relative value.
        /// </summary>
        /// <param name="inP">The point.</param>
        /// <returns>The point.</returns>
        public Point ToRelative(Point inP) {
            return this.GetFrame().ToRelative(inP);
        }

        /// <summary>
        /// Converts an absolute point to its relative value.
        /// </summary>
        /// <param name="inV">The vector.</param>
        /// <returns>The vector.</returns>
        public Vector ToRelative(Vector inV) {
            return this.GetFrame().ToRelative(inV);
        }

        /// <summary>
        /// Converts an absolute point to its relative value.
        /// </summary>
        /// <param name="inV">The direction.</param>
        /// <returns>The direction.</returns>
        public UnitVector ToRelative(UnitVector inV) {
            return this.GetFrame().ToRelative(inV);
        }

        /// <summary>
        /// Converts an absolute point to its relative value in 2D.
        /// </summary>
        /// <param name="inP">The point.</param>
        /// <returns>The point.</returns>
        public Point2D ToRelative2D(Point inP) {
            // The point is converted into the frame and given as a 2D point.
            return this.GetFrame().ToRelative2D(inP);
        }

        /// <summary>
        /// Converts an absolute vector to its relative value in 2D.
        /// </summary>
        /// <param name="inV">The vector.</param>
        /// <returns>The vector.</returns>
        public Vector2D ToRelative2D(Vector inV) {
            return this.GetFrame().ToRelative2D(inV);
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
            // Non-FrameRef values are rejected here; the rest of the comparison is left to the
            // base.
            FrameRef other = inOther as FrameRef;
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
        public bool Equals(FrameRef other) {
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
            // A non-FrameRef leaves this instance unchanged, so false is returned.
            FrameRef other = inOther as FrameRef;
            if (other == null) {
                return false;
            }

            return base.Equalise(inOther);
        }
        #endregion

        /// <summary>
        /// Gets the known types.
        /// </summary>
        /// <returns>
        /// The known types.
        /// </returns>
        [Preserve]
        static new IEnumerable<Type> GetKnownType() {
            // The new keyword hides the base known-type provider for this data contract; it uses
            // the same application factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets the known types.
        /// </summary>
        /// <returns>
        /// The known types.
        /// </returns>
        public override Type[] GetKnownTypes() {
            return new Type[] { typeof(FrameRef) };
        }
    }
}
