using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Types;

namespace GalriVo.Base.RW
{
    /// <summary>
    /// Holds a "generic" <see cref="IKnownObject"/> Serialization
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public abstract class SerializationHeader<T> : IKnownObject, IEquatable<SerializationHeader<T>>, GalriVo.Base.Types.ICloneable
    {
        /// <summary>
        /// Holds the live object; together with serialization it forms a lazy cache in both
        /// directions.
        /// </summary>
        private T item;
        private string serialization;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SerializationHeader{T}" /> class.
        /// </summary>
        protected SerializationHeader()
        {
            // Without a type, the item cannot be rebuilt from its text until one is set.
            SerializedType = null;

            SerializerType = SerializerType.DataContractJson;

            serialization = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SerializationHeader{T}" /> class.
        /// </summary>
        /// <param name="inItem">
        /// The in item.
        /// </param>
        protected SerializationHeader(T inItem)
        {
            item = inItem;

            // Takes the runtime type, not T, so subclasses are restored as themselves; a null item
            // throws here.
            SerializedType = inItem.GetType();

            SerializerType = SerializerType.DataContractJson;

            serialization = null;
        }
        #endregion

        /// <summary>
        /// Reads the three data members (type name, serializer type, serialized text); the item is
        /// rebuilt from the text when it is first asked for.
        /// </summary>
        protected SerializationHeader(GalriVo.Base.RW.Serializers.IReader inReader)
            : this()
        {
            string typeName = inReader.ReadString(nameof(SerializedType));
            SerializedType = string.IsNullOrEmpty(typeName) ? null : ApplicationContext.Current.GetType(typeName);
            SerializerType = (SerializerType)inReader.ReadEnumAsByte(nameof(SerializerType));
            serialization = inReader.ReadString(nameof(Serialization));
        }
        #region Continue

        /// <summary>
        /// Initializes a new instance of the <see cref="SerializationHeader{T}" /> class.
        /// </summary>
        /// <param name="inSerializationHeader">
        /// The in Serialization Header.
        /// </param>
        protected SerializationHeader(SerializationHeader<T> inSerializationHeader)
        {
            // Shares the same item reference; the object is not deep-copied.
            item = inSerializationHeader.item;

            SerializedType = inSerializationHeader.SerializedType;

            SerializerType = inSerializationHeader.SerializerType;

            serialization = inSerializationHeader.serialization;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the item.
        /// </summary>
        /// <value>
        /// The item.
        /// </value>
        [IgnoreDataMember]
        [XmlIgnore]
        public T Item
        {
            get
            {
                // A default item triggers lazy deserialization; for value types a real default
                // value is also treated as absent.
                if (Equals(item, default(T)))
                    Deserialize();

                return item;
            }
            private set
            {
                item = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the serialized.
        /// </summary>
        /// <value>
        /// The type of the serialized.
        /// </value>
        [IgnoreDataMember]
        [XmlIgnore]
        public Type SerializedType { get; set; }

        /// <summary>
        /// Gets or sets the name of the supervisor assembly qualified.
        /// </summary>
        /// <value>
        /// The name of the supervisor assembly qualified.
        /// </value>
        [DataMember(Name = "SerializedType")]
        [XmlAttribute("SerializedType")]
        public string ElementTypeAssemblyQualifiedName
        {
            // Stores only the full name, not the assembly-qualified name, so lookup relies on
            // ApplicationContext resolving it; throws when the type is null.
            get { return SerializedType.FullName; }

            set
            {
                SerializedType = ApplicationContext.Current.GetType(value);
            }
        }

        /// <summary>
        /// Gets or sets the type of the Serializer.
        /// </summary>
        /// <value>
        /// The type of the Serializer.
        /// </value>
        [DataMember]
        public SerializerType SerializerType { get; set; }

        /// <summary>
        /// Gets or sets the serialization.
        /// </summary>
        /// <value>
        /// The serialization.
        /// </value>
        [DataMember]
        public string Serialization
        {
            get
            {
                // Re-serializes on every read while an item is present, so the text always
                // reflects the item's current state.
                if (!Equals(item, default(T)))
                    Serialize();

                return serialization;
            }

            set { serialization = value; }
        }
        #endregion

        #region Public Methods and Operators

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as SerializationHeader<T>);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }
        #endregion

        #region Implementation of IEquatable<T>

        /// <inheritdoc />
        public bool Equals(SerializationHeader<T> other)
        {
            if (other == null)
                return false;

            if (SerializerType != other.SerializerType)
                return false;

            // Equality uses only the serializer type and stored text, refreshed from the item when
            // one is present.
            if (Serialization != other.Serialization)
                return false;

            if (!string.Equals(Serialization, other.Serialization, StringComparison.Ordinal))
                return false;

            return true;
        }
        #endregion

        #region AbstractKnownObject Methods

        private void Deserialize()
        {
            // Needs the text and the type both set; otherwise the item stays at its default value.
            if (Equals(item, default(T)) && !string.IsNullOrEmpty(serialization) && SerializedType != null)
                item = (T)serialization.Deserialize(SerializerType, SerializedType);
        }

        private void Serialize()
        {
            serialization = item.Serialize(SerializerType);
        }

        #endregion


        #region Implementation of IKnownObject

        /// <summary>
        /// Named by the KnownType attribute as a string, so it must keep this name.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <inheritdoc />
        public abstract Guid GetTypeIdentifier();

        /// <inheritdoc />
        public abstract InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate();

        /// <inheritdoc />
        public abstract InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate();

        /// <inheritdoc />
        public virtual Type[] GetKnownTypes()
        {
            return new[] { typeof(SerializerType) };
        }

        /// <inheritdoc />
        public virtual object Clone()
        {
            // Subclasses must override this to support cloning.
            throw new InvalidOperationException();
        }
        #endregion
    }
}
