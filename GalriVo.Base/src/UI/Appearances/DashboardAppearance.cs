/*
 * Holds the saved layout state of one dashboard on top of the inherited identifier. That state
 * travels three ways: through copy construction for Clone, through the typed Equals chain that
 * ends in the identifier compare, and through WriteRaw and ReadRaw for the writer and reader.
 * Unlike the other appearances it has no reader constructor. Its reader delegate instead builds a
 * default instance and then calls Read, which runs ReadRaw. Field order in WriteRaw and ReadRaw
 * must stay identical, since each subclass level adds its fields after its base.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.Visuals;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Base.UI.Appearances
{
    /// <summary>
    /// Saved placement of a dashboard: scale, anchoring, positioning and pinned state.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class DashboardAppearance :
        ItemAppearance,
        IEquatable<DashboardAppearance>
    {
        #region Accessors && Properties

        #region ScaleRatio

        /// <summary>
        /// Stored as given; nothing here limits its range, and 1 is the default set by both
        /// constructors.
        /// </summary>
        [DataMember]
        public double ScaleRatio { get; set; }

        #endregion

        #region Anchoring

        [DataMember]
        public VisualAnchoring Anchoring { get; set; }

        #endregion

        #region Positioning

        [DataMember]
        public VisualPositioning Positioning { get; set; }

        #endregion

        #region IsPinned

        /// <summary>
        /// Stored separately from Anchoring and written after it; the constructor defaults for both
        /// describe an unpinned dashboard.
        /// </summary>
        [DataMember]
        public bool IsPinned { get; set; }

        #endregion

        #endregion

        #region Methods

        #region Ctors

        /// <summary>
        /// Defaults: scale 1, unpinned, left wrist, not pinned.
        /// </summary>
        public DashboardAppearance()
        {
            ScaleRatio = 1;
            Anchoring = VisualAnchoring.Unpinned;
            Positioning = VisualPositioning.LeftWrist;
            IsPinned = false;
        }

        /// <summary>
        /// Sets the identifier through the base, then applies the same defaults as the
        /// parameterless constructor, so a changed default must be changed in both.
        /// </summary>
        public DashboardAppearance(string inUiItemIdentifier)
            : base(inUiItemIdentifier)
        {
            ScaleRatio = 1;
            Anchoring = VisualAnchoring.Unpinned;
            Positioning = VisualPositioning.LeftWrist;
            IsPinned = false;
        }

        #endregion
        
        #region Copy Ctors

        /// <summary>
        /// Copies every field, so a clone compares equal to its source.
        /// </summary>
        public DashboardAppearance(DashboardAppearance inDashboardAppearance)
            : base(inDashboardAppearance)
        {
            ScaleRatio = inDashboardAppearance.ScaleRatio;
            Anchoring = inDashboardAppearance.Anchoring;
            Positioning = inDashboardAppearance.Positioning;
            IsPinned = inDashboardAppearance.IsPinned;
        }

        #endregion

        #region Equals

        /// <summary>
        /// Null, or any object that is not a DashboardAppearance, returns false; a subclass
        /// instance goes on to the typed compare.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as DashboardAppearance;
            if (other == null)
            {
                return false;
            }
            return Equals(other);
        }

        public override int GetHashCode()
        {
            // Keeps the per-instance runtime hash of the base, so an equal but separate dashboard
            // is not guaranteed to be found as a dictionary key.
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region KnownObject

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // Hands the data contract serializer every registered known type, the same set the
            // base offers.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// Scale uses a tolerance compare, so tiny rounding after a write/read round trip still
        /// counts as equal.
        /// </summary>
        public bool Equals(DashboardAppearance other)
        {
            if (other == null)
            {
                return false;
            }

            if (!ScaleRatio.EqualsWithTol(other.ScaleRatio))
            {
                return false;
            }

            // The enum values compare exactly, unlike the scale above.
            if (Anchoring != other.Anchoring)
            {
                return false;
            }

            if (Positioning != other.Positioning)
            {
                return false;
            }

            if(IsPinned != other.IsPinned)
            {
                return false;
            }

            // Resolves to the ItemAppearance overload, so the identifier is compared last with an
            // ordinal match.
            return base.Equals(other);
        }

        #endregion

        #region IKnownObject

        /// <summary>
        /// Returned by GetTypeIdentifier; each appearance class in these files has its own distinct
        /// value.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(0x47920A27, 0xE4A1, 0x4A72, 0x91, 0xCA, 0x7F,
                                                               0xE6, 0x31, 0xCB, 0x3E, 0xE0);

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new DashboardAppearance();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // The parameterless constructor's defaults are all overwritten by ReadRaw, which also
            // reads the identifier through the base.
            return reader =>
            {
                var appearance = new DashboardAppearance();
                appearance.Read(reader);
                return appearance;
            };
        }

        /// <summary>
        /// The enum types are listed so the serializer can handle the anchoring and positioning
        /// values.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(DashboardAppearance), typeof(VisualAnchoring), typeof(VisualPositioning) };
        }

        #endregion

        #region ICloneable

        public override object Clone()
        {
            return new DashboardAppearance(this);
        }

        #endregion

        #region IWritable

        protected override long WriteRaw(IWriter inWriter)
        {
            var sum = base.WriteRaw(inWriter);
            // Each write returns a count that is added to the base result, giving one total for
            // the whole item.
            sum += inWriter.WriteDouble("ScaleRatio", ScaleRatio);
            // Enums are stored as one byte; a value above 255 would not survive the cast.
            sum += inWriter.WriteEnumAsByte<VisualAnchoring>("Anchoring", (byte)Anchoring);
            sum += inWriter.WriteEnumAsByte<VisualPositioning>("Positioning", (byte)Positioning);
            sum += inWriter.WriteBool("IsPinned", IsPinned);
            return sum;
        }

        #endregion

        #region IReadable

        /// <summary>
        /// Reads in the same order as WriteRaw: base, scale, anchoring, positioning, pinned.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            ScaleRatio = inReader.ReadDouble("ScaleRatio");
            // The stored byte is cast straight back to the enum, and C# does not check that it
            // names a defined member.
            Anchoring = (VisualAnchoring)inReader.ReadEnumAsByte("Anchoring");
            Positioning = (VisualPositioning)inReader.ReadEnumAsByte("Positioning");
            IsPinned = inReader.ReadBool("IsPinned");
        }

        #endregion

        #endregion
    }
}
