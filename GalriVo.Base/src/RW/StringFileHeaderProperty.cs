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
    /// Class responsible for holding the property of a <see cref="FileHeader"/> for String.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class StringFileHeaderProperty : FileHeaderProperty<string>, IEquatable<StringFileHeaderProperty>
    {
        /// <summary>
        /// Fixed identity for this property type; changing it breaks reading of data already
        /// written.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("DA10B092-469A-41C9-BA97-1B040473E714");

        /// <summary>
        /// Gets the property value of this <see cref="StringFileHeaderProperty"/>.
        /// </summary>
        public string PropertyValue
        {
            // Strings are immutable, so returning the field exposes no mutable state.
            get { return value; }
        }
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StringFileHeaderProperty" /> class.
        /// </summary>
        public StringFileHeaderProperty()
        {
            // Null counts as empty, just as an empty string does.
            value = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringFileHeaderProperty" /> class.
        /// </summary>
        /// <param name="inIdentifier">
        /// The identifier
        /// </param>
        /// <param name="inValue">
        /// The value
        /// </param>
        public StringFileHeaderProperty(string inIdentifier, string inValue)
            : base(inIdentifier, inValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringFileHeaderProperty" /> class.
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
        public StringFileHeaderProperty(string inIdentifier, string inValue, bool inIsHidden)
            : base(inIdentifier, inValue, inIsHidden)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringFileHeaderProperty" /> class.
        /// </summary>
        /// <param name="inReader">
        /// The reader.
        /// </param>
        protected StringFileHeaderProperty(IReader inReader)
            : base(inReader)
        {
            // The field name "value" must match the one used by WriteRaw.
            value = inReader.ReadString("value");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringFileHeaderProperty" /> class.
        /// </summary>
        /// <param name="inStringFileHeaderProperty">
        /// The file header property to copy.
        /// </param>
        public StringFileHeaderProperty(StringFileHeaderProperty inStringFileHeaderProperty)
            : base(inStringFileHeaderProperty)
        {
            // Sharing the reference is enough because strings cannot be changed.
            value = inStringFileHeaderProperty.value;
        }
        #endregion

        #region Public Methods and Operators

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // A non-matching type becomes null here, which the typed Equals turns into false.
            return this.Equals(obj as StringFileHeaderProperty);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hashes the text, which Equals also compares.
            return value == null ? 0 : value.GetHashCode();
        }
        #endregion

        #region Properties

        /// <inheritdoc />
        public override bool IsEmpty => string.IsNullOrEmpty(value);
        #endregion

        #region Methods

        /// <inheritdoc />
        public override string GetValueAsString()
        {
            // May return null when the property is empty.
            return value;
        }
        #endregion

        #region Implementation of IEquatable<StringFileHeaderProperty>

        /// <inheritdoc />
        public bool Equals(StringFileHeaderProperty other)
        {
            if (other == null)
            {
                return false;
            }

            // Ordinal, case-sensitive comparison; two nulls count as equal.
            if (!string.Equals(value, other.value))
            {
                return false;
            }

            return base.Equals(other);
        }
        #endregion

        #region Other

        /// <summary>
        /// Named by the KnownType attribute as a string, so it must keep this name.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Supplies every factory type to the data contract serializer.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion


        #region Implementation of IKnownObject

        /// <inheritdoc />
        public override Guid GetTypeIdentifier()
        {
            // Serves as the type's key in the known object factory.
            return TypeIdentifier;
        }

        /// <inheritdoc />
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new StringFileHeaderProperty();
        }

        /// <inheritdoc />
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new StringFileHeaderProperty(reader);
        }

        /// <inheritdoc />
        public override Type[] GetKnownTypes()
        {
            return new[] {typeof (StringFileHeaderProperty)};
        }

        /// <inheritdoc />
        public override object Clone()
        {
            return new StringFileHeaderProperty(this);
        }
        #endregion

        #region AbstractKnownObject Methods

        /// <inheritdoc />
        protected override long WriteRaw(IWriter inWriter)
        {
            // Base fields are written first, mirroring the read order in ReadRaw.
            var deltaPosition = base.WriteRaw(inWriter);

            // Passed by ref, so the writer may replace the stored string while writing it.
            deltaPosition += inWriter.WriteString("value", ref value);

            return deltaPosition;
        }

        /// <inheritdoc />
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // Reads the same field name in the same order as WriteRaw.
            value = inReader.ReadString("value");
        }
        #endregion
    }
}
