using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Planes
{
    /// <summary>
    /// Class to store a plane reference
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class PlaneReference : BaseSceneObjectReference<IPlaneReferenceable>, IPlaneReference, IEquatable<PlaneReference>
    {
        #region Members

        // datacontract
        private static readonly Guid TypeIdentifier = new Guid("75ABE046-4A5F-4841-AF9B-9CA5EE8EEE99");

        // datamembers
        private bool isReversed = false;

        #endregion

        #region Properties

        /// <summary>
        /// Gets GeometryTypes
        /// </summary>
        public GeometryProviderTypes GeometryTypes
            => GeometryProviderTypes.Plane | GeometryProviderTypes.Layer;

        /// <summary>
        /// Gets Plane
        /// </summary>
        public IPlaneRefProvider PlaneRefProvider
            => Target;

        /// <summary>
        /// Gets wheter it's a spatial mapping plane.
        /// </summary>
        public bool IsSpatialMappingResult
            => Target != null && Target.IsSpatialMappingResult;

        /// <summary>
        /// Return true if this target Plane is of type inPlaneType.
        /// </summary>
        /// <param name="inPlaneType"></param>
        /// <returns></returns>
        public bool HasPlane(ProvidedPlaneType inPlaneType)
            => Target != null && Target.HasPlane(inPlaneType);

        /// <summary>
        /// Gets absolute returned plane relatively to the Target PositionFrame.
        /// </summary>
        public Plane GetAbsolutePlane(ProvidedPlaneType inPlaneType)
            => Target.AbsoluteDisplayPositioningFrame.ToAbsolute(GetRelativePlane(inPlaneType));

        /// <summary>
        /// Returns in the right Position the required Plane relative to Target.AbsoluteDisplayPositioningFrame.
        /// </summary>
        public Plane GetRelativePlane(ProvidedPlaneType inPlaneType)
        {
            // The target plane comes back by value or as a fresh copy here, so reversing it below
            // only affects the result handed to the caller, never the target's own plane.
            Plane targetPlane = Target.GetRelativePlane(inPlaneType);

            // The reversed flag is applied after the target computes its plane, so both the
            // relative and the absolute getters see the same flipped orientation.
            if (isReversed)
            {
                targetPlane.Reverse();
            }

            return targetPlane;
        }

        /// <summary>
        /// Gets absolute returned plane relatively to the Target PositionFrame.
        /// </summary>
        public BoundedPlane GetAbsoluteBoundedPlane(ProvidedPlaneType inPlaneType, double inLinearTolerance, double inAngularTolerance)
        {
            // The frame is read from the target before the bounded plane is built, and the
            // reversal is already applied inside GetRelativeBoundedPlane, so ToAbsolute only moves
            // the plane and never flips it again.
            Frame absoluteFrame = Target.AbsoluteDisplayPositioningFrame;
            return GetRelativeBoundedPlane(inPlaneType, inLinearTolerance, inAngularTolerance).ToAbsolute(absoluteFrame);
        }

        /// <summary>
        /// Returns in the right Position the required Plane relative to Target.AbsoluteDisplayPositioningFrame.
        /// </summary>
        public BoundedPlane GetRelativeBoundedPlane(ProvidedPlaneType inPlaneType, double inLinearTolerance, double inAngularTolerance)
        {
            // Like GetRelativePlane, this throws if Target is null, and callers are expected to
            // check HasPlane or Target first.
            BoundedPlane targetPlane = Target.GetRelativeBoundedPlane(inPlaneType, inLinearTolerance, inAngularTolerance);

            if (isReversed)
            {
                targetPlane.Reverse();
            }

            return targetPlane;
        }

        /// <summary>
        /// Gets IsReversed
        /// </summary>
        [BooleanParameterType(Name = "PlaneReference_IsReversed", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        public bool IsReversed
        {
            get => isReversed;
            // Setting the public property always goes through undo and redo, while
            // SetIsReversedRaw skips both undo and the property change notification.
            set => SetIsReversed(value, true);
        }

        /// <summary>
        /// Sets the IsReversed value.
        /// </summary>
        public void SetIsReversed(bool inValue, bool inManageUndoRedo)
            => this.SetValue(isReversed, inValue, v => { isReversed = v; OnPropertyChanged(nameof(IsReversed)); }, nameof(IsReversed), inManageUndoRedo);

        /// <summary>
        /// Sets the IsReversed value without Undo Redo.
        /// </summary>
        /// <param name="inValue"></param>
        public void SetIsReversedRaw(bool inValue)
            => isReversed = inValue;

        #endregion

        #region IPieceReference Members

        /// <summary>
        /// Gets Piece Scne Object
        /// </summary>
        public ISceneObject SceneObject
            => Target;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaneReference"/> class.
        /// </summary>
        public PlaneReference()
        {
            isReversed = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaneReference"/> class.
        /// </summary>
        /// <param name="inSceneObject"></param>
        /// <param name="inIsReversed"></param>
        public PlaneReference(IPlaneReferenceable inSceneObject, bool inIsReversed)
            : base(inSceneObject)
        {
            isReversed = inIsReversed;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaneReference"/> class.
        /// </summary>
        private PlaneReference(IReader inReader)
            : base(inReader)
        {
            // Files written before format 1.0.38 hold no IsReversed entry, so reading one would
            // desync the stream and those references default to not reversed.
            if (inReader.FileVersion.IsBefore(1, 0, 38))
            {
                isReversed = false;
            }
            else
            {
                // This must stay in step with WriteRaw, which writes IsReversed immediately after
                // the base data.
                this.isReversed = inReader.ReadBool("IsReversed");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaneReference"/> class.
        /// </summary>
        public PlaneReference(PlaneReference inPlaneReference)
            : base(inPlaneReference)
        {
            isReversed = inPlaneReference.isReversed;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaneReference"/> class.
        /// </summary>
        public PlaneReference(PlaneReference inPlaneReference, CopyingInfos inInfos)
            : base(inPlaneReference, inInfos)
        {
            isReversed = inPlaneReference.isReversed;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
            => Equals(obj as PlaneReference);

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Check if similar to other.
        /// </summary>
        /// <param name="inOther">The in other.</param>
        /// <returns></returns>
        public override bool IsSimilar(object inOther)
        {
            var otherPlaneReference = inOther as PlaneReference;

            // potential problem with other null
            if (otherPlaneReference == null)
            {
                return false;
            }

            // Two references to the same target that differ only in direction are not similar,
            // because they yield opposite planes.
            if (isReversed != otherPlaneReference.isReversed)
            {
                return false;
            }

            return base.IsSimilar(otherPlaneReference);
        }

        #region IEquatable<PlaneReference> Members

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns></returns>
        public bool Equals(PlaneReference other)
        {
            // potential problem with other null
            if (other == null)
            {
                return false;
            }

            if (isReversed != other.isReversed)
            {
                return false;
            }

            return base.Equals(other);
        }

        #endregion

        #region IEqualisable Members

        /// <summary>
        /// Make sure our properties are equal to other's.
        /// </summary>
        /// <param name="inOther"></param>
        /// <returns></returns>
        public override bool Equalise(object inOther)
        {
            var otherPlaneReference = inOther as PlaneReference;

            // potential problem with other null
            if (otherPlaneReference == null)
            {
                return false;
            }

            // The result is true when anything was changed, either the direction here or any base
            // state copied from the other reference.
            bool result = false;

            if (isReversed != otherPlaneReference.isReversed)
            {
                // This uses the property instead of the field so the change is recorded for undo
                // and raises the notification.
                this.IsReversed = otherPlaneReference.isReversed;
                result = true;
            }

            // The or-assignment makes sure the base properties are still equalised when the
            // direction has already changed.
            result |= base.Equalise(inOther);

            return result;
        }

        #endregion

        #endregion

        #region KnownTypeFactory Members

        /// <summary>
        /// Gets the known types.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
            => ApplicationContext.Current.KnownObjectFactory.GetAll();

        #endregion

        #region IKnownObject Members

        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        /// <returns></returns>
        public override Guid GetTypeIdentifier() => TypeIdentifier;

        /// <summary>
        /// Gets a new instance of the type.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
            => () => new PlaneReference();

        /// <summary>
        /// Gets a new instance of the type from reader.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
            => (reader) => new PlaneReference(reader);

        /// <summary>
        /// Gets the toolbox item types.
        /// </summary>
        public override Type[] GetKnownTypes()
            => new Type[] { typeof(PlaneReference) };

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
            => new PlaneReference(this);

        #endregion

        #region ICopyable Members

        /// <summary>
        /// Copy in the specified CopyingInfos.
        /// </summary>
        /// <param name="inInfos"></param>
        /// <returns></returns>
        public override object Copy(CopyingInfos inInfos)
            => new PlaneReference(this, inInfos);

        #endregion

        #region IReplaceable Members

        /// <summary>
        /// Replaces this instance with what is inside the <paramref name="inOther" /> with the specified <see cref="Editables.ReplacingInfos" />.
        /// </summary>
        /// <returns> </returns>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            // Only another PlaneReference can replace this one, and any other type leaves it
            // untouched and returns false.
            if (!(inOther is PlaneReference otherFaceReference))
            {
                return false;
            }

            // isReversed doesn't need to be replaced as it will not be edited
            return base.Replace(otherFaceReference, inInfos);
        }

        #endregion

        #region IWritable Members

        /// <summary>
        /// Write to a serializer.
        /// </summary>
        /// <param name="inWriter"></param>
        protected override long WriteRaw(IWriter inWriter)
        {
            // The base data must be written first, because the reader constructor and ReadRaw read
            // the base data before IsReversed.
            long written = base.WriteRaw(inWriter);

            written += inWriter.WriteBool("IsReversed", isReversed);

            return written;
        }

        /// <summary>
        /// Read from serializer.
        /// </summary>
        /// <param name="inReader"></param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // This mirrors the reader constructor, so the version gate has to change in both
            // places together.
            if (inReader.FileVersion.IsBefore(1, 0, 38))
            {
                isReversed = false;
            }
            else
            {
                isReversed = inReader.ReadBool("IsReversed");
            }
        }

        #endregion
    }
}
