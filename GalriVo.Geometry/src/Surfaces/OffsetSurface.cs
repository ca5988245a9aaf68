/*
 * Represents a surface displaced from a basis surface by a signed distance along the basis normal.
 * On first evaluation it asks the basis once for an exact offset surface at that distance and
 * caches the answer. If one is returned, every query delegates to it. Otherwise a point is the
 * basis point moved along the basis normal, and parameters, ranges, derivatives and 2D mapping
 * come straight from the basis. ForgetOffset clears the cache and its cannot-offset flag when the
 * basis or distance changes, and on ReadRaw. Every evaluation dereferences basisSurface, so a
 * basis must be set before any query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Formats;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Surfaces
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class OffsetSurface : Surface, IEquatable<OffsetSurface>
    {
        /// <summary>
        /// All three properties report changes through OnPropertyChanged as geometry modifications.
        /// </summary>
        private const PropertyModifications BasisSurfacePM = PropertyModifications.GeometryModification;
        private const PropertyModifications DistancePM = PropertyModifications.GeometryModification;
        private const PropertyModifications SelfIntersectPM = PropertyModifications.GeometryModification;

        /// <summary>
        /// Set to false once the basis surface says it cannot offset, so the attempt is not
        /// repeated. This flag and the cached surface are reset whenever BasisSurface or Distance
        /// is set or read again.
        /// </summary>
        private bool basisSurfaceCanBeOffseted = true;

        #region Properties
        /// <summary>
        /// Exact offset returned by the basis, built lazily on first evaluation and reused until
        /// ForgetOffset clears it. It is null when not yet built or when the basis cannot offset.
        /// </summary>
        private Surface offsetedSurface;
        private Surface basisSurface;
        /// <summary>
        /// Signed offset length, scaled by ApplyUnits and compared with tolerance.
        /// </summary>
        private double distance;
        /// <summary>
        /// This flag is stored, copied, compared and serialized here, but no evaluation method in
        /// this class reads it.
        /// </summary>
        private bool selfIntersect;

        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public Surface BasisSurface
        {
            get { return basisSurface; }
            set { SetBasisSurface(value, true); }
        }
        public void SetBasisSurface(Surface inValue, bool inManageUndoRedo)
        {
            // The setter callback stores the basis and drops the cached offset built from the old
            // basis before raising the change. Undo handling follows inManageUndoRedo.
            this.SetAddress(basisSurface, inValue, v => { basisSurface = v; ForgetOffset(); OnPropertyChanged(nameof(BasisSurface), BasisSurfacePM); }, nameof(BasisSurface), inManageUndoRedo);
        }
        /// <summary>
        /// *** FOR INTERNAL USE ONLY ***
        /// </summary>
        public void SetBasisSurfaceRaw(Surface inValue)
        {
            // Skips notification and undo but still clears the cache, which would otherwise
            // describe the old basis.
            basisSurface = inValue;
            ForgetOffset();
        }

        [DataMember]
        public int BasisSurfaceId
        {
            // -1 stands for no basis.
            get { return basisSurface == null ? -1 : basisSurface.RefId; }
            // The id is resolved to a Surface through ResolveAddress, whose callback stores it.
            set { ResolveAddress(value, basisSurface, r => { basisSurface = (Surface)r; }, "BasisSurface"); }
        }
        [DataMember]
        [LengthParameterType(Name = "OffsetSurface_Distance", ResourceType = typeof(Resources))]
        public double Distance
        {
            get { return distance; }
            set { SetDistance(value, true); }
        }
        public void SetDistance(double inValue, bool inManageUndoRedo)
        {
            // SetLength handles the length change. Its callback also clears the cache, because an
            // exact offset belongs to one distance.
            this.SetLength(distance, inValue, v => { distance = v; ForgetOffset(); OnPropertyChanged(nameof(Distance), DistancePM); }, nameof(Distance), inManageUndoRedo);
        }
        /// <summary>
        /// *** FOR INTERNAL USE ONLY ***
        /// </summary>
        public void SetDistanceRaw(double inValue)
        {
            // A raw assignment still invalidates the cached offset.
            distance = inValue;
            ForgetOffset();
        }

        [DataMember]
        [BooleanParameterType(Name = "OffsetSurface_SelfIntersect", ResourceType = typeof(Resources))]
        public bool SelfIntersect
        {
            get { return selfIntersect; }
            set { SetSelfIntersect(value, true); }
        }
        public void SetSelfIntersect(bool inValue, bool inManageUndoRedo)
        {
            // No ForgetOffset here, because the cache depends only on the basis and the distance.
            this.SetValue(selfIntersect, inValue, v => { selfIntersect = v;  OnPropertyChanged(nameof(SelfIntersect), SelfIntersectPM); }, nameof(SelfIntersect), inManageUndoRedo);
        }
        /// <summary>
        /// *** FOR INTERNAL USE ONLY ***
        /// </summary>
        public void SetSelfIntersectRaw(bool inValue)
        {
            selfIntersect = inValue;
        }
        #endregion
        #region Constructors

        /// <summary>
        /// Starts with no basis, so a basis must be assigned before any evaluation.
        /// </summary>
        public OffsetSurface()
        {
            basisSurface = null;
            distance = 0.0;
            selfIntersect = false;
        }
        public OffsetSurface(bool inIsReverse, Surface inBasisSurface, double inDistance, bool inSelfIntersect)
            : base(inIsReverse)
        {
            // The basis reference is shared with the caller. The cache starts empty from the field
            // initializers.
            basisSurface = inBasisSurface;
            distance = inDistance;
            selfIntersect = inSelfIntersect;
        }
        private OffsetSurface(IReader inReader) :
            base(inReader)
        {
            basisSurface = null;
            // The basis is read as an address whose callback assigns the field. Distance and flag
            // follow in the order WriteRaw writes them.
            inReader.ReadAddress<Surface>("BasisSurface", this, r => { basisSurface = r; });
            distance = inReader.ReadDouble("Distance");
            selfIntersect = inReader.ReadBool("SelfIntersect");
        }
        public OffsetSurface(OffsetSurface inOffsetSurface) :
            this(inOffsetSurface, null)
        { }
        public OffsetSurface(OffsetSurface inOffsetSurface, CopyingInfos inInfos)
            : base(inOffsetSurface, inInfos)
        {
            // When copying infos are given and a basis is present, the basis is copied through
            // inInfos; otherwise the copy shares the source's basis. The cached offset is not
            // carried over, so the copy builds its own on first use.
            basisSurface = (inInfos != null && inOffsetSurface.basisSurface != null) ? inInfos.Copy(inOffsetSurface.basisSurface) : inOffsetSurface.basisSurface;
            distance = inOffsetSurface.distance;
            selfIntersect = inOffsetSurface.selfIntersect;
        }
        #endregion
        #region 'Object’ Overrides

        public override bool Equals(object obj)
        {
            return Equals(obj as OffsetSurface);
        }
        public override int GetHashCode()
        {
            // The hash is the reference identity and does not depend on the compared fields.
            return RuntimeHelpers.GetHashCode(this);
        }
        #endregion
        #region 'IUnitsConfigurable’ Members

        public override bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            // Distance is a length, so it is multiplied by the configuration's length factor; a
            // factor of 1000 turns 0.5 into 500. SetDistance runs without undo and clears the
            // cache.
            double factor = inConfiguration.LengthFactorFromUnit();
            SetDistance(distance * factor, false);
            return base.ApplyUnits(inConfiguration);
        }
        public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            double factor = inConfiguration.LengthFactorFromUnit();
            // Same scaling through the raw setter, with no notification but the cache still
            // cleared.
            SetDistanceRaw(distance * factor);
            return base.ApplyUnitsRaw(inConfiguration);
        }
        #endregion
        public override void Unreference(bool inManageUndoRedo)
        {
            // The basis is detached through the undo-aware setter, which also drops the cached
            // offset.
            SetBasisSurface(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }
        #region 'Surface’ Overrides

        public override Topology GetTopology()
        {
            // The topology is that of the basis, whether or not an exact offset exists.
            return basisSurface.GetTopology();
        }
        // Drops the cached exact offset and the cannot-offset flag, so the next query tries again
        // with the current basis surface and distance.
        private void ForgetOffset()
        {
            offsetedSurface = null;
            basisSurfaceCanBeOffseted = true;
        }
        public override bool TryGetOffsetSurface(double inDistance, out Surface outSurface)
        {
            // Offsets compose by adding distances. With this surface at 2 and inDistance 3, the
            // basis is asked for an offset of 5. The result is not cached here.
            return basisSurface.TryGetOffsetSurface(distance + inDistance, out outSurface);
        }
        public override Point GetPoint(double inU, double inV)
        {
            // The basis is asked at most once per cache lifetime. A false answer clears
            // basisSurfaceCanBeOffseted, so later calls skip the attempt until ForgetOffset runs.
            // An ExtrudedSurface basis always answers false and so always takes the fallback
            // below.
            if (basisSurfaceCanBeOffseted && offsetedSurface == null)
                basisSurfaceCanBeOffseted = basisSurface.TryGetOffsetSurface(distance, out offsetedSurface);
            if (offsetedSurface != null)
                return offsetedSurface.GetPoint(inU, inV);

            Point point = basisSurface.GetPoint(inU, inV);
            Vector normal = basisSurface.GetNormal(inU, inV);
            // The fallback moves the basis point along the basis normal. Point (1,2,0), normal
            // (0,0,1) and distance 5 give (1,2,5), and a negative distance moves to the other
            // side.
            return point + (normal * distance);
        }
        public override bool GetParameters(Point inPoint, out double outU, out double outV)
        {
            if (basisSurfaceCanBeOffseted && offsetedSurface == null)
                basisSurfaceCanBeOffseted = basisSurface.TryGetOffsetSurface(distance, out offsetedSurface);
            if (offsetedSurface != null)
                return offsetedSurface.GetParameters(inPoint, out outU, out outV);
            // Without an exact offset, the basis computes the parameters of the given point
            // directly, so the offset shares the basis's (u, v) layout.
            return basisSurface.GetParameters(inPoint, out outU, out outV);
        }
        public override void GetParameters(IList<Point> inPointList, out double[] outU, out double[] outV)
        {
            if (basisSurfaceCanBeOffseted && offsetedSurface == null)
                basisSurfaceCanBeOffseted = basisSurface.TryGetOffsetSurface(distance, out offsetedSurface);
            // Same lazy attempt as GetPoint. The chosen surface then fills both arrays.
            Surface surface = offsetedSurface != null ? offsetedSurface : basisSurface;
            surface.GetParameters(inPointList, out outU, out outV);
        }
        public override Periodicities GetFullRanges(out Range1D outURange, out Range1D outVRange)
        {
            if (basisSurfaceCanBeOffseted && offsetedSurface == null)
                basisSurfaceCanBeOffseted = basisSurface.TryGetOffsetSurface(distance, out offsetedSurface);
            if (offsetedSurface != null)
                return offsetedSurface.GetFullRanges(out outURange, out outVRange);
            // The fallback ranges and periodicity are those of the basis.
            return basisSurface.GetFullRanges(out outURange, out outVRange);
        }
        public override Vector GetDerivative(Degree inUDegree, Degree inVDegree, double inU, double inV)
        {
            if (basisSurfaceCanBeOffseted && offsetedSurface == null)
                basisSurfaceCanBeOffseted = basisSurface.TryGetOffsetSurface(distance, out offsetedSurface);
            if (offsetedSurface != null)
                return offsetedSurface.GetDerivative(inUDegree, inVDegree, inU, inV);
            // The fallback derivatives are the basis's own, returned unchanged without applying
            // the distance.
            return basisSurface.GetDerivative(inUDegree, inVDegree, inU, inV);
        }
        public override Point2D To2DSpace(Point inPoint)
        {
            if (basisSurfaceCanBeOffseted && offsetedSurface == null)
                basisSurfaceCanBeOffseted = basisSurface.TryGetOffsetSurface(distance, out offsetedSurface);
            if (offsetedSurface != null)
                return offsetedSurface.To2DSpace(inPoint);
            // 2D mapping makes the same choice: the cached exact offset if there is one, the basis
            // otherwise.
            return basisSurface.To2DSpace(inPoint);
        }
        public override Point From2DSpace(Point2D inPoint2D, out double outU, out double outV)
        {
            if (basisSurfaceCanBeOffseted && offsetedSurface == null)
                basisSurfaceCanBeOffseted = basisSurface.TryGetOffsetSurface(distance, out offsetedSurface);
            if (offsetedSurface != null)
                return offsetedSurface.From2DSpace(inPoint2D, out outU, out outV);
            return basisSurface.From2DSpace(inPoint2D, out outU, out outV);
        }
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Base references come first, then the basis when set, so replacement and
            // unreferencing reach it.
            foreach (IEditable item in base.GetReferencedItems())
                yield return item;

            if (basisSurface != null)
                yield return basisSurface;
        }
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // The KnownType attribute names this method. It gives the data-contract serializer
            // every type registered with the current application's known-object factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        public override bool GetInformations(StringBuilder inStringBuilder)
        {
            // Writes a title line and a distance line formatted as a length. It then appends the
            // basis's own information when a basis is set, and always reports true.
            inStringBuilder.Append(Resources.OffsetSurface_Title);
            inStringBuilder.Append(Environment.NewLine);
            inStringBuilder.Append(Resources.OffsetSurface_Distance);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatLengths.FormatLength(distance));
            inStringBuilder.Append(Environment.NewLine);
            if (basisSurface != null)
                basisSurface.GetInformations(inStringBuilder);
            return true;
        }
        #endregion
        #region 'I2DSpaceTransformer’ Overrides

        public override bool IsSimilar(object inOther)
        {
            OffsetSurface other = inOther as OffsetSurface;
            if (other == null)
                return false;
            // The basis is checked with AreSimilar, the distance within tolerance and the flag
            // exactly. Any mismatch ends the check before the base is asked.
            if (!Editable.AreSimilar(basisSurface, other.basisSurface))
                return false;
            if (!distance.EqualsWithTol(other.distance))
                return false;
            if (selfIntersect != other.selfIntersect)
                return false;
            return base.IsSimilar(other);
        }
        public bool Equals(OffsetSurface other)
        {
            if (other == null)
                return false;
            // Unlike IsSimilar, this compares the basis with the != operator.
            if (basisSurface != other.basisSurface)
                return false;
            if (!distance.EqualsWithTol(other.distance))
                return false;
            if (selfIntersect != other.selfIntersect)
                return false;
            return base.Equals(other);
        }
        public override bool Equalise(object inOther)
        {
            OffsetSurface other = inOther as OffsetSurface;
            if (other == null)
                return false;
            bool equal = false;

            // Each differing field is copied through its public property. The changes are
            // undoable, and the basis and distance setters also clear the cache.
            if (basisSurface != other.basisSurface)
            {
                BasisSurface = other.basisSurface;
                equal = true;
            }
            if (!distance.EqualsWithTol(other.distance))
            {
                Distance = other.distance;
                equal = true;
            }
            if (selfIntersect != other.selfIntersect)
            {
                SelfIntersect = other.selfIntersect;
                equal = true;
            }
            // The | operator keeps base.Equalise running even after a change here. A true result
            // means something was copied on either level.
            return equal | base.Equalise(inOther);
        }
        #endregion
        #region 'ICloneable’ Implementations

        public override object Clone()
        {
            return new OffsetSurface(this);
        }
        public override object Copy(CopyingInfos inInfos)
        {
            return new OffsetSurface(this, inInfos);
        }
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            OffsetSurface other = inOther as OffsetSurface;
            if (other == null)
                return false;
            return base.Replace(other, inInfos);
        }
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // inInfos.Replace receives SetBasisSurface as its callback, so a replaced basis also
            // resets the cache. The | operator always lets the base replace its own references.
            bool replaced = inInfos.Replace(this, basisSurface, inOld, inNew, (v, b) => SetBasisSurface(v, b));
            return replaced | base.ReplaceReference(inOld, inNew, inInfos);
        }
        #endregion

        /// <summary>
        /// Fixed identifier that GetTypeIdentifier returns for this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("BAC89E78-F318-4A29-8261-2CBA2EFA2C46");

        #region 'IInstanciable’ Implementations

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Factories for the known-object system, one giving an empty surface and one reading a
            // surface from a reader.
            return () => new OffsetSurface();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new OffsetSurface(reader);
        }
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(OffsetSurface) };
        }
        #endregion
        #region Input and Output

        protected override long WriteRaw(IWriter inWriter)
        {
            long written = base.WriteRaw(inWriter);

            // These fields follow the base's, in the order ReadRaw and the reader constructor read
            // them.
            written += inWriter.WriteAddress("BasisSurface", basisSurface);
            written += inWriter.WriteDouble("Distance", distance);
            written += inWriter.WriteBool("SelfIntersect", selfIntersect);

            return written;
        }
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            inReader.ReadAddress<Surface>("BasisSurface", this, r => { basisSurface = r; });
            distance = inReader.ReadDouble("Distance");
            selfIntersect = inReader.ReadBool("SelfIntersect");
            // Needed because the basis and distance were assigned directly above, bypassing the
            // setters that would clear a cache built from the previous values.
            ForgetOffset();
        }
        #endregion
    }
}
