using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Types;

namespace GalriVo.Base.UI.Appearances
{
    /// <summary>
    /// Serializable both as a data contract and through WriteRaw and ReadRaw; the known types come
    /// from the application's known object factory at run time.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public class DashboardPanelAppearance : ContentInfoPanelAppearance, IEquatable<DashboardPanelAppearance>
    {
        #region Properties Initializer

        /// <summary>
        /// The type identifier of element
        /// </summary>
        public static readonly Guid TypeIdentifier = new Guid("FAAFBD2E-D335-4B11-98F9-2CE581452464");

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardPanelAppearance"/> class.
        /// </summary>
        public DashboardPanelAppearance()
        {
            // These repeat what the base constructor already sets.
            ScaleRatio = 1;
            IsPinned = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardPanelAppearance"/> class.
        /// </summary>
        /// <param name="inPanelAppearance">The in element.</param>
        public DashboardPanelAppearance(DashboardPanelAppearance inPanelAppearance) : base(inPanelAppearance)
        {
        }

        #endregion Properties Initializer

        #region Overrides

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (!(obj is DashboardPanelAppearance appearance))
            {
                return false;
            }

            // Only DashboardPanelAppearance instances can be equal; field comparison is left to
            // the base class.
            return Equals(appearance);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash is based on identity, not on the fields that Equals compares, so equal
            // instances can hash differently in sets and dictionary keys.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Preserve linker an all knwon type in this assembly.
        /// </summary>
        /// <returns>The known type from UI.</returns>
        [Preserve]
        private static System.Collections.Generic.IEnumerable<Type> GetKnownType()
        {
            // Needs ApplicationContext.Current when the serializer asks for known types.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion Overrides

        #region IEquatable

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>true if the current object is equal to the <paramref name="other">other</paramref> parameter; otherwise, false.</returns>
        public bool Equals(DashboardPanelAppearance other)
        {
            if (other == null)
            {
                return false;
            }

            return base.Equals(other);
        }

        #endregion IEquatable

        #region IKnownObject

        /// <summary>
        /// Gets the type identifier of the implementation.
        /// </summary>
        /// <returns>
        /// The type identifier of the implementation.
        /// </returns>
        public override Guid GetTypeIdentifier()
        {
            // This fixed identifier names the type in serialized data, so changing it breaks
            // reading data already stored.
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets a delegate allowing the instanciation of the type.
        /// </summary>
        /// <returns>
        /// The delegate to instanciate implementation.
        /// </returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new DashboardPanelAppearance();
        }

        /// <summary>
        /// Gets a delegate instanciating the type from a reader.
        /// </summary>
        /// <returns>
        /// The delegate to instanciate implementation.
        /// </returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader =>
            {
                var appearance = new DashboardPanelAppearance();
                appearance.Read(reader);
                return appearance;
            };
        }

        /// <summary>
        /// Gets the types handled.
        /// </summary>
        /// <returns>
        /// The types handled.
        /// </returns>
        public override Type[] GetKnownTypes()
        {
            return new[]
            {
                typeof(DashboardPanelAppearance),
                typeof(Visuals.VisualAnchoring),
                typeof(Visuals.VisualPositioning)
            };
        }

        #endregion IKnownObject

        #region ICloneable

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            return new DashboardPanelAppearance(this);
        }

        #endregion ICloneable

        #region CommonSerializable

        /// <summary>
        /// Writes object fields.
        /// </summary>
        /// <param name="inWriter">The writer to use.</param>
        /// <returns>
        /// The number of items written.
        /// </returns>
        protected override long WriteRaw(RW.Serializers.IWriter inWriter)
        {
            // No extra fields are written; the count is the base class's.
            return base.WriteRaw(inWriter);
        }

        /// <summary>
        /// Reads object fields.
        /// </summary>
        /// <param name="inReader">The reader to use.</param>
        protected override void ReadRaw(RW.Serializers.IReader inReader)
        {
            base.ReadRaw(inReader);
        }

        #endregion CommonSerializable
    }
}
