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
    /// Class responsible for holding the property of a <see cref="FileHeader"/> for <see cref="int"/>.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class IntFileHeaderProperty : FileHeaderProperty<int>, IEquatable<IntFileHeaderProperty>
    {
        /// <summary>
        /// Fixed identity for this property type; changing it breaks reading of data already
        /// written.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("7CEB790D-03E3-4C29-952E-E6895480342E");

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IntFileHeaderProperty" /> class.
        /// </summary>
        public IntFileHeaderProperty()
        {
            // Zero is a real value here, not an empty state; see IsEmpty.
            value = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntFileHeaderProperty" /> class.
        /// </summary>
        /// <param name="inIdentifier">
        /// The identifier
        /// </param>
        /// <param name="inValue">
        /// The value
        /// </param>
        public IntFileHeaderProperty(string inIdentifier, int inValue)
            : base(inIdentifier, inValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntFileHeaderProperty" /> class.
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
        public IntFileHeaderProperty(string inIdentifier, int inValue, bool inIsHidden)
            : base(inIdentifier, inValue, inIsHidden)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntFileHeaderProperty" /> class.
        /// </summary>
        /// <param name="inReader">
        /// The reader.
        /// </param>
        protected IntFileHeaderProperty(IReader inReader)
            : base(inReader)
        {
            // The field name "value" must match the one used by WriteRaw.
            value = inReader.ReadInt("value");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntFileHeaderProperty" /> class.
        /// </summary>
        /// <param name="inIntFileHeaderProperty">
        /// The file header property to copy.
        /// </param>
        public IntFileHeaderProperty(IntFileHeaderProperty inIntFileHeaderProperty)
            : base(inIntFileHeaderProperty)
        {
            // An int is copied by value, so no deep copy is needed.
            value = inIntFileHeaderProperty.value;
        }
        #endregion

        #region Public Methods and Operators

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // A non-matching type becomes null here, which the typed Equals turns into false.
            return this.Equals(obj as IntFileHeaderProperty);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hashes by value, which Equals always compares, so equal properties share a hash.
            return value.GetHashCode();
        }
        #endregion

        #region Properties

        /// <inheritdoc />
        public override bool IsEmpty => false;
        #endregion

        #region Methods

        /// <inheritdoc />
        public override string GetValueAsString()
        {
            // Uses the current culture's number format.
            return value.ToString();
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


        #region Implementation of IEquatable<IntFileHeaderProperty>

        /// <inheritdoc />
        public bool Equals(IntFileHeaderProperty other)
        {
            if (other == null)
            {
                return false;
            }

            // The value is compared before the base fields.
            if (value != other.value)
            {
                return false;
            }

            return base.Equals(other);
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
            return () => new IntFileHeaderProperty();
        }

        /// <inheritdoc />
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new IntFileHeaderProperty(reader);
        }

        /// <inheritdoc />
        public override Type[] GetKnownTypes()
        {
            return new[] {typeof (IntFileHeaderProperty)};
        }

        /// <inheritdoc />
        public override object Clone()
        {
            return new IntFileHeaderProperty(this);
        }
        #endregion

        #region AbstractKnownObject Methods

        /// <inheritdoc />
        protected override long WriteRaw(IWriter inWriter)
        {
            // Base fields are written first, mirroring the read order in ReadRaw.
            var deltaPosition = base.WriteRaw(inWriter);

            // The returned byte counts are summed into the total written length.
            deltaPosition += inWriter.WriteInt("value", value);

            return deltaPosition;
        }

        /// <inheritdoc />
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // Reads the same field name in the same order as WriteRaw.
            value = inReader.ReadInt("value");
        }
        #endregion
    }
}
