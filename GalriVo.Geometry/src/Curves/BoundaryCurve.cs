/*
 * Extends the on-surface composite curve with a boundary type (Unknown or Outer) and exposes it as
 * a face bound and a loop whose edge-curve providers are the curve's own segments. The type can be
 * changed in two ways. BoundaryType and SetBoundaryType pass the old and new value, a setter and
 * the property name to SetValue with an undo flag. SetBoundaryTypeRaw assigns the field directly.
 * Comparison, similarity and equalising check the boundary type first and then defer to the base
 * class. Persistence writes the base data and then the type as one byte, and reading follows that
 * order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Edges;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Loops;

namespace GalriVo.Geometry.Curves
{
    [DataContract]
    [KnownType("GetKnownType")]
    public class BoundaryCurve : CompositeCurveOnSurface, IFaceBound, ILoop, IEquatable<BoundaryCurve>
    {
        #region variables

        /// <summary>
        /// Unknown is the default, so with EmitDefaultValue off the data-contract serializer leaves
        /// the member out when the type is Unknown.
        /// </summary>
        [EnumByteParameterType(Name = "BoundaryCurve_BoundaryType", ResourceType = typeof (Properties.Resources),
            EnumType = typeof (BoundaryCurveType))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(BoundaryCurveType.Unknown)]
        public BoundaryCurveType BoundaryType
        {
            get { return boundaryType; }
            set { SetBoundaryType(value, true); }
        }

        private BoundaryCurveType boundaryType;

        /// <summary>
        /// inManageUndoRedo is forwarded to SetValue, and the property setter always passes true;
        /// the lambda is what assigns the field and raises the BoundaryType change notification.
        /// </summary>
        public void SetBoundaryType(BoundaryCurveType inValue, bool inManageUndoRedo)
        {
            SetValue(boundaryType, inValue, v =>
            {
                boundaryType = v;
                OnPropertyChanged("BoundaryType", PropertyModifications.Value);
            }, "BoundaryType", inManageUndoRedo);
        }

        /// <summary>
        /// Assigns the field only, with no SetValue call and no BoundaryType change notification.
        /// </summary>
        public void SetBoundaryTypeRaw(BoundaryCurveType inValue)
        {
            boundaryType = inValue;
        }

        #endregion

        #region Constructors

        public BoundaryCurve()
        {
            boundaryType = BoundaryCurveType.Unknown;
        }

        /// <summary>
        /// Reads the base data first and then the type byte, the same order WriteRaw uses.
        /// </summary>
        protected BoundaryCurve(IReader inReader) : base(inReader)
        {
            boundaryType = (BoundaryCurveType) inReader.ReadEnumAsByte("BoundaryType");
        }

        public BoundaryCurve(BoundaryCurve inBoundaryCurve) : this(inBoundaryCurve, null)
        {
        }

        /// <summary>
        /// Copies the boundary type after the base copy; inInfos may be null, which is what the
        /// one-argument copy constructor passes.
        /// </summary>
        public BoundaryCurve(BoundaryCurve inBoundaryCurve, CopyingInfos inInfos) : base(inBoundaryCurve, inInfos)
        {
            boundaryType = inBoundaryCurve.boundaryType;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BoundaryCurve);
        }

        public override int GetHashCode()
        {
            // Reference-identity hash, so the value does not change when the boundary type or
            // segments are edited.
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        /// <summary>
        /// False for Unknown; only Outer counts as outer.
        /// </summary>
        public bool IsOuter => boundaryType == BoundaryCurveType.Outer;

        /// <summary>
        /// A boundary curve is its own loop, and it is always reported as not reversed.
        /// </summary>
        public ILoop GetLoop(out bool outIsReversed)
        {
            outIsReversed = false;
            return this;
        }

        /// <summary>
        /// A null Segments list counts as zero providers.
        /// </summary>
        public int EdgeCurveProviderCount => Segments == null ? 0 : Segments.Count;

        /// <summary>
        /// Valid indices run from 0 to EdgeCurveProviderCount minus one, and each provider is the
        /// segment at that index.
        /// </summary>
        public IEdgeCurveProvider GetEdgeCurveProvider(int inIndex)
        {
            return Segments[inIndex];
        }

        /// <summary>
        /// As for the edge loops, only a boundary of exactly one segment can be a full circle.
        /// </summary>
        public override bool IsFullCircle(double inRadius, out CircleCurve outCircleCurve)
        {
            // Reset first so the out value is null whenever the guard below returns false; with
            // two segments, for example, the result is false and no segment is asked.
            outCircleCurve = null;
            if (Segments == null || Segments.Count != 1)
            {
                return false;
            }
            return Segments[0].ParentCurve.IsFullCircle(inRadius, out outCircleCurve);
        }

        public override bool IsSimilar(object inOther)
        {
            var other = inOther as BoundaryCurve;
            if (other == null)
                return false;
            // The boundary type is compared before the base check, so an Outer curve and an
            // Unknown curve are never similar, whatever their segments are.
            if (boundaryType != other.boundaryType)
                return false;
            return base.IsSimilar(other);
        }

        public bool Equals(BoundaryCurve other)
        {
            if (other == null)
                return false;
            if (boundaryType != other.boundaryType)
                return false;
            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            var other = inOther as BoundaryCurve;
            if (other == null)
                return false;
            var equalised = false;
            if (boundaryType != other.boundaryType)
            {
                // Goes through the property, so the change is made with undo management on.
                BoundaryType = other.boundaryType;
                equalised = true;
            }
            // The non-short-circuit | makes base.Equalise run even when the type was already
            // changed here, so the base data is equalised too.
            return equalised | base.Equalise(inOther);
        }

        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            var other = inOther as BoundaryCurve;
            if (other == null)
                return false;
            // Only the type check is added here; the boundary type is not touched.
            return base.Replace(other, inInfos);
        }

        //called through reflexion.
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // KnownTypeAttribute names this method, so it must stay static and parameterless and
            // return IEnumerable<Type>; it returns every type the known-object factory holds.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region KnownObjectBase

        /// <summary>
        /// Fixed identifier for this class, returned by GetTypeIdentifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("639B11BE-71E3-42E6-BEBC-B9EFE97B73F7");

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new BoundaryCurve();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Builds an instance from stored data through the protected reader constructor.
            return reader => new BoundaryCurve(reader);
        }

        public override Type[] GetKnownTypes()
        {
            // Lists the nested enum as well, since instances carry a BoundaryCurveType value.
            return new[] {typeof (BoundaryCurve), typeof (BoundaryCurveType)};
        }

        public override object Clone()
        {
            return new BoundaryCurve(this);
        }

        #endregion

        #region ICopyable

        public override object Copy(CopyingInfos inInfos)
        {
            return new BoundaryCurve(this, inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            long bytesCount = base.WriteRaw(inWriter);
            // The enum is written as one byte, which matches its byte underlying type.
            bytesCount += inWriter.WriteEnumAsByte<BoundaryCurveType>("BoundaryType", (byte) boundaryType);
            return bytesCount;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Must read in the order WriteRaw writes: base data first, then the type byte.
            boundaryType = (BoundaryCurveType) inReader.ReadEnumAsByte("BoundaryType");
        }

        #endregion

        /// <summary>
        /// Byte-backed so that it fits the single byte written and read for BoundaryType.
        /// </summary>
        [DataContract]
        public enum BoundaryCurveType : byte
        {
            [EnumMember]
            Unknown = 0,

            [EnumMember]
            Outer = 1
        }
    }
}
