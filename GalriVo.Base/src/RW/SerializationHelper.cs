using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using GalriVo.Base.Editables;
using GalriVo.Base.Helpers;
using GalriVo.Base.Types;
using GalriVo.Core.Helpers;

namespace GalriVo.Base.RW
{
    /// <summary>
    /// Class responsible for the base serialization process.
    /// <see cref="ISerializationHelper" />
    /// </summary>
    public class SerializationHelper : GalriVo.Base.Types.ICloneable, ISerializationHelper, IHelper
    {
        /// <summary>
        /// Holds the roundtrip format.
        /// </summary>
        private static readonly DateTimeFormat RoundtripFormat = new DateTimeFormat("o", CultureInfo.InvariantCulture);

        /// <summary>
        /// Fixed millisecond precision with an offset, e.g. 2000-01-02T03:04:05.006Z for a UTC
        /// time.
        /// </summary>
        private static readonly DateTimeFormat CustomFormat = new DateTimeFormat(@"yyyy-MM-ddTHH\:mm\:ss.fffK", CultureInfo.InvariantCulture);

        /// <summary>
        /// Gets or sets the serialization.
        /// </summary>
        /// <value>
        /// The serialization.
        /// </value>
        public SerializerType Serialization { get; set; }

        /// <summary>
        /// Sets the type of the object.
        /// </summary>
        /// <value>
        /// The type of the object.
        /// </value>
        public Type ObjectType { protected get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SerializationHelper" /> class.
        /// </summary>
        public SerializationHelper()
        {
            // XmlSerializer is the default, reached through the default branch of each switch.
            Serialization = SerializerType.XmlSerializer;

            ObjectType = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SerializationHelper" /> class.
        /// </summary>
        /// <param name="inSerializationHelper">
        /// The serialization helper.
        /// </param>
        public SerializationHelper(SerializationHelper inSerializationHelper)
        {
            Serialization = inSerializationHelper.Serialization;

            ObjectType = inSerializationHelper.ObjectType;
        }

        #region Methods

        /// <summary>
        /// Serializes the specified in object.
        /// </summary>
        /// <param name="inObject">
        /// The in object.
        /// </param>
        /// <returns>
        /// </returns>
        /// <exception cref="System.NotSupportedException">
        /// </exception>
        public virtual string Serialize(object inObject)
        {
            // The shared reference store is cleared so references from an earlier run do not leak
            // into this one.
            ReferenceableStore.Current.Clear();

            switch (Serialization)
            {
                // Any value not listed, including XmlSerializer, falls back to XML serializer
                // output.
                default:
                    return XmlSerializerSerializeToString(inObject);
                case SerializerType.DataContractJson:
                    return DataContractJsonSerializeToString(inObject);
                case SerializerType.NewtonsoftJson:
                    // This type is supported only by a different package, so it is rejected here.
                    throw new NotSupportedException("NewtonsoftJson can be used only with GalriVo.Kernel pkg");
                case SerializerType.DataContractXml:
                    return DataContractXmlSerializeToString(inObject);
                case SerializerType.GalriVoJson:
                case SerializerType.GalriVoBinary:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Serializes the specified in object.
        /// </summary>
        /// <param name="inObject">
        /// The in object.
        /// </param>
        /// <param name="inStream">
        /// The in stream.
        /// </param>
        /// <exception cref="System.NotSupportedException">
        /// </exception>
        public virtual void Serialize(object inObject, Stream inStream)
        {
            ReferenceableStore.Current.Clear();

            switch (Serialization)
            {
                default:
                    XmlSerializerSerializeToStream(inObject, inStream);
                    break;
                case SerializerType.DataContractJson:
                    DataContractJsonSerializeToStream(inObject, inStream);
                    break;
                case SerializerType.NewtonsoftJson:
                    throw new NotSupportedException("NewtonsoftJson can be used only with GalriVo.Kernel pkg");
                case SerializerType.DataContractXml:
                    DataContractXmlSerializeToStream(inObject, inStream);
                    break;
                case SerializerType.GalriVoJson:
                case SerializerType.GalriVoBinary:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Deserializes the specified <see cref="Type" />.
        /// </summary>
        /// <param name="inType">
        /// The <see cref="Type" />.
        /// </param>
        /// <param name="inString">
        /// The value.
        /// </param>
        /// <returns>
        /// Returns the deserialize.
        /// </returns>
        public virtual object Deserialize(Type inType, string inString)
        {
            // The type is kept on the instance, so this object is not safe for concurrent use with
            // different types.
            ObjectType = inType;
            return Deserialize(inString);
        }

        /// <summary>
        /// Deserializes this instance.
        /// </summary>
        /// <param name="inString">
        /// The in string.
        /// </param>
        /// <returns>
        /// Returns the deserialize.
        /// </returns>
        /// <exception cref="System.NotSupportedException">
        /// </exception>
        public virtual object Deserialize(string inString)
        {
            // Cleared before reading so references are resolved only within this input.
            ReferenceableStore.Current.Clear();

            switch (Serialization)
            {
                default:
                    return XmlSerializerDeserializeFromString(inString);
                case SerializerType.DataContractJson:
                    return DataContractJsonDeserializeFromString(inString);
                case SerializerType.NewtonsoftJson:
                    throw new NotSupportedException("NewtonsoftJson can be used only with GalriVo.Kernel pkg");
                case SerializerType.DataContractXml:
                    return DataContractXmlDeserializeFromString(inString);
                case SerializerType.GalriVoJson:
                case SerializerType.GalriVoBinary:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Deserializes this instance.
        /// </summary>
        /// <param name="inStream">
        /// The in stream.
        /// </param>
        /// <returns>
        /// Returns the deserialize.
        /// </returns>
        /// <exception cref="System.NotSupportedException">
        /// </exception>
        public virtual object Deserialize(Stream inStream)
        {
            // Cleared before reading so references are resolved only within this input.
            ReferenceableStore.Current.Clear();

            switch (Serialization)
            {
                default:
                    return XmlSerializerDeserializeFromStream(inStream);
                case SerializerType.DataContractJson:
                    return DataContractJsonDeserializeFromStream(inStream);
                case SerializerType.NewtonsoftJson:
                    throw new NotSupportedException("NewtonsoftJson can be used only with GalriVo.Kernel pkg");
                case SerializerType.DataContractXml:
                    return DataContractXmlDeserializeFromStream(inStream);
                case SerializerType.GalriVoJson:
                case SerializerType.GalriVoBinary:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>
        /// Returns the clone.
        /// </returns>
        public virtual object Clone()
        {
            // The copy keeps the serializer choice and the object type.
            return new SerializationHelper(this);
        }
        #endregion

        #region Private Methods
        #region DataContractJson Helper

        /// <summary>
        /// Datas the contract json serialize.
        /// </summary>
        /// <param name="inObject">
        /// The in object.
        /// </param>
        /// <returns>
        /// Returns the related object.
        /// </returns>
        protected string DataContractJsonSerializeToString(object inObject)
        {
            if (inObject == null)
                return null;

            // Uses the runtime type so that derived members are written.
            ObjectType = inObject.GetType();

            using (var stream = new MemoryStream())
            {
                DataContractJsonSerializeToStream(inObject, stream);

                byte[] buffer = stream.ToArray();
                // The serializer writes UTF-8, so the bytes are decoded the same way.
                return Encoding.UTF8.GetString(buffer, 0, buffer.Length);
            }
        }

        /// <summary>
        /// Datas the contract json serialize to stream.
        /// </summary>
        /// <param name="inObject">
        /// The in clone.
        /// </param>
        /// <param name="inStream">
        /// The in stream.
        /// </param>
        protected void DataContractJsonSerializeToStream(object inObject, Stream inStream)
        {
            // Null input writes nothing to the stream rather than throwing.
            if (inObject == null || inStream == null)
                return;

            ObjectType = inObject.GetType();

            // The same date format and known types must be used on read, or written data will not
            // load back.
            var ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(
                ObjectType,
                new System.Runtime.Serialization.Json.DataContractJsonSerializerSettings()
                {
                    DateTimeFormat = CustomFormat,
                    KnownTypes = Context.ApplicationContext.Current.KnownObjectFactory.GetAll()
                }
                );

            ser.WriteObject(inStream, inObject);
        }

        /// <summary>
        /// Datas the contract json deserialize.
        /// </summary>
        /// <param name="inString">
        /// The in string.
        /// </param>
        /// <returns>
        /// Returns the related object.
        /// </returns>
        protected object DataContractJsonDeserializeFromString(string inString)
        {
            // Empty text returns null rather than failing to parse.
            if (string.IsNullOrEmpty(inString))
                return null;

            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(inString)))
            {
                return DataContractJsonDeserializeFromStream(stream);
            }
        }

        /// <summary>
        /// Datas the contract json deserialize from stream.
        /// </summary>
        /// <param name="inStream">
        /// The in stream.
        /// </param>
        /// <returns>
        /// Returns the related object.
        /// </returns>
        protected object DataContractJsonDeserializeFromStream(Stream inStream)
        {
            if (inStream == null)
                return null;

            // ObjectType must be set beforehand, as the typed overloads do; a stale type from an
            // earlier call is otherwise used.
            var ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(
                ObjectType,
                new System.Runtime.Serialization.Json.DataContractJsonSerializerSettings()
                {
                    DateTimeFormat = CustomFormat,
                    KnownTypes = Context.ApplicationContext.Current.KnownObjectFactory.GetAll()
                }
                );

            return ser.ReadObject(inStream);
        }
        #endregion

        #region DataContractXml Helper

        /// <summary>
        /// Datas the contract xml serialize.
        /// </summary>
        /// <param name="inObject">
        /// The in object.
        /// </param>
        /// <returns>
        /// Returns the related object.
        /// </returns>
        protected string DataContractXmlSerializeToString(object inObject)
        {
            if (inObject == null)
                return null;

            ObjectType = inObject.GetType();

            using (var stream = new MemoryStream())
            {
                DataContractXmlSerializeToStream(inObject, stream);

                // The data contract XML serializer writes UTF-8 by default.
                var buffer = stream.ToArray();
                return Encoding.UTF8.GetString(buffer, 0, buffer.Length);
            }
        }

        /// <summary>
        /// Datas the contract xml serialize to stream.
        /// </summary>
        /// <param name="inObject">
        /// The in clone.
        /// </param>
        /// <param name="inStream">
        /// The in stream.
        /// </param>
        protected void DataContractXmlSerializeToStream(object inObject, Stream inStream)
        {
            if (inObject == null || inStream == null)
                return;

            ObjectType = inObject.GetType();

            // Known types come from the factory so polymorphic members resolve on read.
            var ser = new DataContractSerializer(
                ObjectType,
                Context.ApplicationContext.Current.KnownObjectFactory.GetAll()
                );

            ser.WriteObject(inStream, inObject);
        }

        /// <summary>
        /// Datas the contract xml deserialize.
        /// </summary>
        /// <param name="inString">
        /// The in string.
        /// </param>
        /// <returns>
        /// Returns the related object.
        /// </returns>
        protected object DataContractXmlDeserializeFromString(string inString)
        {
            if (string.IsNullOrEmpty(inString))
                return null;

            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(inString)))
            {
                return DataContractXmlDeserializeFromStream(stream);
            }
        }

        /// <summary>
        /// Datas the contract xml deserialize from stream.
        /// </summary>
        /// <param name="inStream">
        /// The in stream.
        /// </param>
        /// <returns>
        /// Returns the related object.
        /// </returns>
        protected object DataContractXmlDeserializeFromStream(Stream inStream)
        {
            if (inStream == null)
                return null;

            // Needs ObjectType from the caller; it must match the root type that was written.
            var ser = new DataContractSerializer(
                ObjectType,
                Context.ApplicationContext.Current.KnownObjectFactory.GetAll()
                );

            return ser.ReadObject(inStream);
        }
        #endregion
        #endregion

        #region Implementation of ISerializationHelper ------------------------------------------------------- Implementation or Serialization

        /// <summary>
        /// Serializes the specified in serializer type.
        /// </summary>
        /// <param name="inSerializerType">
        /// Type of the in serializer.
        /// </param>
        /// <param name="inObject">
        /// The in object.
        /// </param>
        /// <returns>
        /// </returns>
        public virtual string Serialize(SerializerType inSerializerType, object inObject)
        {
            // Changes the mode on this instance, so it also applies to later calls that pass no
            // type.
            Serialization = inSerializerType;
            return Serialize(inObject);
        }

        /// <summary>
        /// Serializes the specified in serializer type.
        /// </summary>
        /// <param name="inSerializerType">
        /// Type of the in serializer.
        /// </param>
        /// <param name="inObject">
        /// The in object.
        /// </param>
        /// <param name="inStream">
        /// The in stream.
        /// </param>
        public virtual void Serialize(SerializerType inSerializerType, object inObject, Stream inStream)
        {
            Serialization = inSerializerType;
            Serialize(inObject, inStream);
        }

        /// <summary>
        /// Deserializes the specified <see cref="SerializerType" />.
        /// </summary>
        /// <param name="inSerializerType">
        /// The <see cref="SerializerType" />.
        /// </param>
        /// <param name="inType">
        /// The <see cref="Type" />.
        /// </param>
        /// <param name="inString">
        /// The in string.
        /// </param>
        /// <returns>
        /// Returns the deserialize.
        /// </returns>
        public virtual object Deserialize(SerializerType inSerializerType, Type inType, string inString)
        {
            Serialization = inSerializerType;
            return Deserialize(inType, inString);
        }

        /// <summary>
        /// Deserializes the specified <see cref="SerializerType" />.
        /// </summary>
        /// <param name="inSerializerType">
        /// The <see cref="SerializerType" />.
        /// </param>
        /// <param name="inType">
        /// The <see cref="Type" />.
        /// </param>
        /// <param name="inStream">
        /// The in stream.
        /// </param>
        /// <returns>
        /// Returns the Deserialize.
        /// </returns>
        public virtual object Deserialize(SerializerType inSerializerType, Type inType, Stream inStream)
        {
            Serialization = inSerializerType;
            ObjectType = inType;
            return Deserialize(inStream);
        }

        /// <summary>
        /// Deserializes the specified <see cref="SerializerType" />.
        /// </summary>
        /// <param name="inSerializerType">
        /// The <see cref="SerializerType" />.
        /// </param>
        /// <param name="inString">
        /// The in string.
        /// </param>
        /// <returns>
        /// Returns the Deserialize.
        /// </returns>
        public virtual T Deserialize<T>(SerializerType inSerializerType, string inString)
        {
            Serialization = inSerializerType;
            // Throws an invalid cast when the text held a different type.
            return (T)Deserialize(typeof(T), inString);
        }

        /// <summary>
        /// Deserializes the specified <see cref="SerializerType" />.
        /// </summary>
        /// <param name="inSerializerType">
        /// The <see cref="SerializerType" />.
        /// </param>
        /// <param name="inStream">
        /// The in stream.
        /// </param>
        /// <returns>
        /// Returns the Deserialize.
        /// </returns>
        public virtual T Deserialize<T>(SerializerType inSerializerType, Stream inStream)
        {
            Serialization = inSerializerType;
            ObjectType = typeof(T);
            return (T)Deserialize(inStream);
        }
        #endregion


        #region Private Methods

        #region XmlSerializer Helper

        /// <summary>
        /// XMLs the serializer serialize.
        /// </summary>
        /// <param name="inObject">
        /// The in object.
        /// </param>
        /// <returns>
        /// Returns the related object.
        /// </returns>
        protected string XmlSerializerSerializeToString(object inObject)
        {
            if (inObject == null)
                return null;

            ObjectType = inObject.GetType();

            // StringWriter reports UTF-16, so the XML declaration names utf-16 even though the
            // output is a string.
            using (var stream = new StringWriter())
            {
                // The type-only constructor reuses the framework's cached serializer, with no known types added.
                var ser =
                    new System.Xml.Serialization.XmlSerializer(ObjectType);
                ser.Serialize(stream, inObject);

                return stream.ToString();
            }
        }

        /// <summary>
        /// XMLs the serializer serialize to stream.
        /// </summary>
        /// <param name="inObject">
        /// The in object.
        /// </param>
        /// <param name="inStream">
        /// The in stream.
        /// </param>
        protected void XmlSerializerSerializeToStream(object inObject, Stream inStream)
        {
            if (inObject == null || inStream == null)
                return;

            ObjectType = inObject.GetType();

            var ser =
                new System.Xml.Serialization.XmlSerializer(ObjectType);
            ser.Serialize(inStream, inObject);
        }

        /// <summary>
        /// XMLs the serializer deserialize.
        /// </summary>
        /// <param name="inString">
        /// The in string.
        /// </param>
        /// <returns>
        /// Returns the object.
        /// </returns>
        protected object XmlSerializerDeserializeFromString(string inString)
        {
            // Empty text returns null; ObjectType must already be set.
            if (string.IsNullOrEmpty(inString))
                return null;

            using (var stream = new StringReader(inString))
            {
                var ser =
                    new System.Xml.Serialization.XmlSerializer(ObjectType);

                return ser.Deserialize(stream);
            }
        }

        /// <summary>
        /// XMLs the serializer deserialize from stream.
        /// </summary>
        /// <param name="inStream">
        /// The in stream.
        /// </param>
        /// <returns>
        /// Returns the object.
        /// </returns>
        protected object XmlSerializerDeserializeFromStream(Stream inStream)
        {
            if (inStream == null)
                return null;

            var ser =
                new System.Xml.Serialization.XmlSerializer(ObjectType);

            return ser.Deserialize(inStream);
        }


        #endregion
        #endregion
    }
}
