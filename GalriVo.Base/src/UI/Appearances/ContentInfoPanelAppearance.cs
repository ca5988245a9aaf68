using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.UI.Appearances
{
    /// <summary>
    /// Abstract base for panel appearances that adds scale, pinning and visibility state to
    /// ItemAppearance.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public abstract class ContentInfoPanelAppearance : ItemAppearance, IEquatable<ContentInfoPanelAppearance>
    {
        #region Properties Initializer

        /// <summary>
        /// Gets or sets the panel scale ratio.
        /// </summary>
        /// <value>
        /// The panel scale ratio.
        /// </value>
        [DataMember]
        public double ScaleRatio { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the panel is pinned or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if the panel is pinned; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsPinned { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the panel is visible or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if the panel is visible; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the information part of the panel is visible or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if the information is visible; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsInfoPanelVisible { get; set; }

        /// <summary>
        /// Gets or sets the position of the floating panel.
        /// </summary>
        /// <value>
        /// The position of the floating panel.
        /// </value>
        [DataMember]
        public double[] PanelPosition { get; set; }

        /// <summary>
        /// Gets or sets the rotation of the floating panel.
        /// </summary>
        /// <value>
        /// The rotation of the floating panel.
        /// </value>
        [DataMember]
        public double[] PanelRotation { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentInfoPanelAppearance"/> class.
        /// </summary>
        public ContentInfoPanelAppearance()
        {
            ScaleRatio = 1;
            IsPinned = false;
            IsVisible = false;
            // Defaults: scale 1, unpinned, hidden, with the info part shown. PanelPosition and
            // PanelRotation stay null.
            IsInfoPanelVisible = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentInfoPanelAppearance"/> class.
        /// </summary>
        /// <param name="inPanelAppearance">The in element.</param>
        public ContentInfoPanelAppearance(ContentInfoPanelAppearance inPanelAppearance) : base(inPanelAppearance)
        {
            // PanelPosition and PanelRotation are not copied, so a clone starts with them null.
            ScaleRatio = inPanelAppearance.ScaleRatio;
            IsPinned = inPanelAppearance.IsPinned;
            IsVisible = inPanelAppearance.IsVisible;
            IsInfoPanelVisible = inPanelAppearance.IsInfoPanelVisible;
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
            if (!(obj is ContentInfoPanelAppearance appearance))
            {
                return false;
            }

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
            // The hash is based on identity while Equals compares values.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Preserve linker an all knwon type in this assembly.
        /// </summary>
        /// <returns>The known type from UI.</returns>
        [Preserve]
        private static System.Collections.Generic.IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion Overrides

        #region IEquatable

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>true if the current object is equal to the <paramref name="other">other</paramref> parameter; otherwise, false.</returns>
        public bool Equals(ContentInfoPanelAppearance other)
        {
            if (other == null)
            {
                return false;
            }

            // The scale is compared with a tolerance; the booleans must match exactly.
            // PanelPosition and PanelRotation are never compared.
            if (!ScaleRatio.EqualsWithTol(other.ScaleRatio))
            {
                return false;
            }

            if (IsPinned != other.IsPinned)
            {
                return false;
            }

            if (IsVisible != other.IsVisible)
            {
                return false;
            }

            if (IsInfoPanelVisible != other.IsInfoPanelVisible)
            {
                return false;
            }

            return base.Equals(other);
        }

        #endregion IEquatable

        #region CommonSerializable

        /// <summary>
        /// Writes object fields.
        /// </summary>
        /// <param name="inWriter">The writer to use.</param>
        /// <returns>
        /// The number of items written.
        /// </returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            // The base fields are written first; ReadRaw must read them back in this same order.
            var iterationCount = base.WriteRaw(inWriter);

            // Only these four values are written. PanelPosition and PanelRotation are covered only
            // by the data contract and are not part of this format.
            iterationCount += inWriter.WriteDouble("ScaleRatio", ScaleRatio);
            iterationCount += inWriter.WriteBool("IsPinned", IsPinned);
            iterationCount += inWriter.WriteBool("IsVisible", IsVisible);
            iterationCount += inWriter.WriteBool("IsInfoPanelVisible", IsInfoPanelVisible);

            return iterationCount;
        }

        /// <summary>
        /// Reads object fields.
        /// </summary>
        /// <param name="inReader">The reader to use.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // The key names and the order must match WriteRaw.
            ScaleRatio = inReader.ReadDouble("ScaleRatio");
            IsPinned = inReader.ReadBool("IsPinned");
            IsVisible = inReader.ReadBool("IsVisible");
            IsInfoPanelVisible = inReader.ReadBool("IsInfoPanelVisible");
        }

        #endregion CommonSerializable
    }
}
