using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.RW
{
    /// <summary>
    /// Class responsible for holding the property of a <see cref="FileHeader"/> for Bytes.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class BytesFileHeaderProperty : FileHeaderProperty<byte[]>, IEquatable<BytesFileHeaderProperty>
    {
        /// <summary>
        /// Fixed identity for this property type; changing it breaks reading of data already
        /// written.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("1327070F-EB78-4062-AA28-06BDAF14D580");

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BytesFileHeaderProperty" /> class.
        /// </summary>
        public BytesFileHeaderProperty()
        {
            value = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BytesFileHeaderProperty" /> class.
        /// </summary>
        /// <param name="inIdentifier">
        /// The identifier
        /// </param>
        /// <param name="inValue">
        /// The value
        /// </param>
        public BytesFileHeaderProperty(string inIdentifier, byte[] inValue)
            : base(inIdentifier, inValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BytesFileHeaderProperty" /> class.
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
        public BytesFileHeaderProperty(string inIdentifier, byte[] inValue, bool inIsHidden)
            : base(inIdentifier, inValue, inIsHidden)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BytesFileHeaderProperty" /> class.
        /// </summary>
        /// <param name="inReader">
        /// The reader.
        /// </param>
        protected BytesFileHeaderProperty(IReader inReader)
            : base(inReader)
        {
            // The field name "value" must match the one used by WriteRaw.
            value = inReader.ReadBytes("value");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BytesFileHeaderProperty" /> class.
        /// </summary>
        /// <param name="inBytesFileHeaderProperty">
        /// The file header property to copy.
        /// </param>
        public BytesFileHeaderProperty(BytesFileHeaderProperty inBytesFileHeaderProperty)
            : base(inBytesFileHeaderProperty)
        {
            // A null array stays null instead of becoming an empty array, so equality with the
            // source still holds.
            if (inBytesFileHeaderProperty.value == null)
            {
                value = null;
            }
            else
            {
                // The array is copied so later edits to either array do not change the other.
                value = new byte[inBytesFileHeaderProperty.value.Length];
                inBytesFileHeaderProperty.value.CopyTo(value, 0);
            }
        }
        #endregion

        #region Public Methods and Operators

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // A non-matching type becomes null here, which the typed Equals turns into false.
            return this.Equals(obj as BytesFileHeaderProperty);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hashes the bytes element by element, matching how Equals compares them.
            return StructuralComparisons.StructuralEqualityComparer.GetHashCode(value);
        }
        #endregion

        #region Properties

        /// <inheritdoc />
        public override bool IsEmpty => value == null || value.Length == 0;
        #endregion

        #region Methods

        /// <inheritdoc />
        public override string GetValueAsString()
        {
            // Bytes have no text form here, so the display text is always empty whatever the
            // content.
            return string.Empty;
        }
        #endregion

        #region Implementation of IEquatable<BytesFileHeaderProperty>

        /// <inheritdoc />
        public bool Equals(BytesFileHeaderProperty other)
        {
            if (other == null)
            {
                return false;
            }

            // Compares arrays element by element rather than by reference; two null arrays count
            // as equal.
            if (!StructuralComparisons.StructuralEqualityComparer.Equals(value, other.value))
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
            return () => new BytesFileHeaderProperty();
        }

        /// <inheritdoc />
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new BytesFileHeaderProperty(reader);
        }

        /// <inheritdoc />
        public override Type[] GetKnownTypes()
        {
            return new[] {typeof (BytesFileHeaderProperty)};
        }

        /// <inheritdoc />
        public override object Clone()
        {
            return new BytesFileHeaderProperty(this);
        }
        #endregion

        #region AbstractKnownObject Methods

        /// <inheritdoc />
        protected override long WriteRaw(IWriter inWriter)
        {
            // Base fields are written first, mirroring the read order in ReadRaw.
            var deltaPosition = base.WriteRaw(inWriter);

            // Adds the length of the byte payload to the total written.
            deltaPosition += inWriter.WriteBytes("value", value);

            return deltaPosition;
        }

        /// <inheritdoc />
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // Reads the same field name in the same order as WriteRaw.
            value = inReader.ReadBytes("value");
        }
        #endregion
    }
}
