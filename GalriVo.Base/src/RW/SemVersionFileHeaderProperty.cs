using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.RW
{
    /// <summary>
    /// Class responsible for holding the property of a <see cref="FileHeader"/> for <see cref="GalriVo.Base.Types.SemVersion"/>.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class SemVersionFileHeaderProperty : FileHeaderProperty<GalriVo.Base.Types.SemVersion>, IEquatable<SemVersionFileHeaderProperty>
    {
        /// <summary>
        /// Fixed identity for this property type; changing it breaks reading of data already
        /// written under the old identifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("B71FB35E-55E5-4233-B789-47E556F587CE");

        /// <summary>
        /// Gets the property value of this <see cref="SemVersionFileHeaderProperty"/>.
        /// </summary>
        public GalriVo.Base.Types.SemVersion PropertyValue
        {
            // Returns the stored instance itself, not a copy, so callers can change the header's
            // version through it.
            get { return value; }
        }
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SemVersionFileHeaderProperty" /> class.
        /// </summary>
        public SemVersionFileHeaderProperty()
        {
            // A null version marks the property as empty, as IsEmpty reports.
            value = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SemVersionFileHeaderProperty" /> class.
        /// </summary>
        /// <param name="inIdentifier">
        /// The identifier
        /// </param>
        /// <param name="inValue">
        /// The value
        /// </param>
        public SemVersionFileHeaderProperty(string inIdentifier, GalriVo.Base.Types.SemVersion inValue)
            : base(inIdentifier, inValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SemVersionFileHeaderProperty" /> class.
        /// </summary>
        /// <param name="inIdentifier">
        /// The identifier.
        /// </param>
        /// <param name="inValue">
        /// The value.
        /// </param>
        /// <param name="inIsHidden">
        /// true  to is hidden.
        /// </param>
        public SemVersionFileHeaderProperty(string inIdentifier, GalriVo.Base.Types.SemVersion inValue, bool inIsHidden)
            : base(inIdentifier, inValue, inIsHidden)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SemVersionFileHeaderProperty" /> class.
        /// </summary>
        /// <param name="inReader">
        /// The reader.
        /// </param>
        protected SemVersionFileHeaderProperty(IReader inReader)
            : base(inReader)
        {
            // The field name "value" must match the one used by WriteRaw, or a written property
            // cannot be read back.
            value = inReader.ReadFileVersion("value");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SemVersionFileHeaderProperty" /> class.
        /// </summary>
        /// <param name="inSemVersionFileHeaderProperty">
        /// The file header property to copy.
        /// </param>
        public SemVersionFileHeaderProperty(SemVersionFileHeaderProperty inSemVersionFileHeaderProperty)
            : base(inSemVersionFileHeaderProperty)
        {
            // Copies the version object so the copy and the source do not share one mutable
            // instance; a null source stays null.
            value = inSemVersionFileHeaderProperty.value == null ? null : new GalriVo.Base.Types.SemVersion(inSemVersionFileHeaderProperty.value);
        }
        #endregion

        #region Public Methods and Operators

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // A non-matching type becomes null here, which the typed Equals turns into false.
            return this.Equals(obj as SemVersionFileHeaderProperty);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hashes the version, which Equals always compares, so equal properties share a hash.
            return value == null ? 0 : value.GetHashCode();
        }
        #endregion

        #region Properties

        /// <inheritdoc />
        public override bool IsEmpty => value == null;
        #endregion

        #region Methods

        /// <inheritdoc />
        public override string GetValueAsString()
        {
            // Throws when the value is null, which is the empty state this type starts in.
            return value.ToString();
        }
        #endregion

        #region Other

        /// <summary>
        /// Named by the KnownType attribute as a string, so it must keep this name and signature.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Gives the data contract serializer every type from the factory, so polymorphic
            // header content can be resolved.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion


        #region Implementation of IEquatable<SemVersionFileHeaderProperty>

        /// <inheritdoc />
        public bool Equals(SemVersionFileHeaderProperty other)
        {
            if (other == null)
            {
                return false;
            }

            // Static object.Equals handles a null on either side and defers to the version's own
            // equality otherwise.
            if (!Equals(value, other.value))
            {
                return false;
            }

            // The shared base fields are compared only after the value matches.
            return base.Equals(other);
        }
        #endregion

        #region Implementation of IKnownObject

        /// <inheritdoc />
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <inheritdoc />
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Used by the factory to build an empty instance before ReadRaw fills it.
            return () => new SemVersionFileHeaderProperty();
        }

        /// <inheritdoc />
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Builds the instance directly from the reader through the protected constructor.
            return reader => new SemVersionFileHeaderProperty(reader);
        }

        /// <inheritdoc />
        public override Type[] GetKnownTypes()
        {
            return new[] {typeof (SemVersionFileHeaderProperty)};
        }

        /// <inheritdoc />
        public override object Clone()
        {
            return new SemVersionFileHeaderProperty(this);
        }
        #endregion

        #region AbstractKnownObject Methods

        /// <inheritdoc />
        protected override long WriteRaw(IWriter inWriter)
        {
            // Base fields are written first; ReadRaw reads them in the same order, so the two
            // methods must change together.
            var deltaPosition = base.WriteRaw(inWriter);

            // The returned byte counts are summed so the caller learns the total written length.
            deltaPosition += inWriter.WriteFileVersion("value", value);

            return deltaPosition;
        }

        /// <inheritdoc />
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // Must read the same field, in the same order, that WriteRaw wrote.
            value = inReader.ReadFileVersion("value");
        }
        #endregion
    }
}
