/*
 * Adds a width and height, both doubles, to the identifier of a saved UI item. The values come in
 * through the constructors, through the protected reader constructor used by the reader delegate,
 * or through ReadRaw. They go out through WriteRaw, Clone and Equals. Every path keeps the same
 * order: identifier, then width, then height. WindowAppearance builds on this class by chaining to
 * its reader and copy constructors.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Base.UI.Appearances
{
    /// <summary>
    /// Saved panel size; both dimensions default to zero.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class PanelAppearance :
        ItemAppearance,
        IEquatable<PanelAppearance>
    {
        #region Accessors && Properties

        #region Width

        [DataMember]
        public double Width { get; set; }

        #endregion

        #region Height

        [DataMember]
        public double Height { get; set; }

        #endregion

        #endregion

        #region Methods

        #region Ctors

        /// <summary>
        /// The base sets the identifier to an empty string.
        /// </summary>
        public PanelAppearance() : base()
        {
            Width = 0;
            Height = 0;
        }

        /// <summary>
        /// Sizes are stored as given; nothing here rejects zero or negative values.
        /// </summary>
        public PanelAppearance(string inUiItemIdentifier, double inWidth, double inHeight)
            : base(inUiItemIdentifier)
        {
            Width = inWidth;
            Height = inHeight;
        }

        /// <summary>
        /// Float overload widened to double; values stay exact.
        /// </summary>
        public PanelAppearance(string inUiItemIdentifier, float inWidth, float inHeight)
            : base(inUiItemIdentifier)
        {
            Width = inWidth;
            Height = inHeight;
        }

        #endregion

        #region Readable Ctors

        /// <summary>
        /// Protected so WindowAppearance can chain to it; the base reads the identifier, then width
        /// and height follow in write order.
        /// </summary>
        protected PanelAppearance(IReader inReader) : base(inReader)
        {
            Width = inReader.ReadDouble("Width");
            Height = inReader.ReadDouble("Height");
        }

        #endregion

        #region Copy Ctors

        public PanelAppearance(PanelAppearance inPanelAppearance) : base(inPanelAppearance)
        {
            Width = inPanelAppearance.Width;
            Height = inPanelAppearance.Height;
        }

        #endregion

        #region Equals

        public override bool Equals(object obj)
        {
            // Any subclass such as WindowAppearance also passes, and is then compared only on size
            // and identifier through this typed overload.
            var other = obj as PanelAppearance;
            if (other == null)
            {
                return false;
            }
            return Equals(other);
        }

        public override int GetHashCode()
        {
            // Per-instance hash from the runtime, the same as the base.
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region KnownObject

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// Width and height use a tolerance compare, so small drift after a round trip stays equal.
        /// </summary>
        public bool Equals(PanelAppearance other)
        {
            if (other == null)
            {
                return false;
            }

            if (!Width.EqualsWithTol(other.Width))
            {
                return false;
            }

            if (!Height.EqualsWithTol(other.Height))
            {
                return false;
            }

            // Ends with the identifier check in ItemAppearance; for a WindowAppearance this step
            // runs after its own state and child checks.
            return base.Equals(other);
        }

        #endregion

        #region IKnownObject

        /// <summary>
        /// Persisted type id; it must stay unique among known objects.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(0xF1598F8, 0xD879, 0x47EF, 0xAA, 0x7E, 0x62,
                                                               0xDB, 0x39, 0x67, 0x8E, 0x7C);

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new PanelAppearance();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Builds the panel in one step through the protected reader constructor, without
            // running the default constructor.
            return reader => new PanelAppearance(reader);
        }

        public override Type[] GetKnownTypes()
        {
            // Lists only this class; the derived window adds its own entries through its override.
            return new Type[] { typeof(PanelAppearance) };
        }

        #endregion

        #region ICloneable

        public override object Clone()
        {
            // Both sizes are value types, so the clone shares nothing with its source but the
            // identifier string.
            return new PanelAppearance(this);
        }

        #endregion

        #region IWritable

        /// <summary>
        /// Writes the base identifier first, then width and height; ReadRaw reads in the same
        /// order.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            var sum = base.WriteRaw(inWriter);
            sum += inWriter.WriteDouble("Width", Width);
            sum += inWriter.WriteDouble("Height", Height);
            return sum;
        }

        #endregion

        #region IReadable

        protected override void ReadRaw(IReader inReader)
        {
            // Called first so that a derived ReadRaw, which also calls this, reads identifier,
            // width and height before its own fields.
            base.ReadRaw(inReader);

            Width = inReader.ReadDouble("Width");
            Height = inReader.ReadDouble("Height");
        }

        #endregion

        #endregion
    }
}
