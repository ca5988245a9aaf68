using System.Runtime.Serialization;

namespace GalriVo.Base.RW
{
    /// <summary>
    /// Defines a serializer type.
    /// </summary>
    [DataContract]
    public enum SerializerType : byte
    {
        /// <summary>
        /// Byte-backed enum with implicit values starting at 0; a stored numeric value depends on
        /// this order.
        /// </summary>
        [EnumMember]
        XmlSerializer,
        /// <summary>
        /// DataContractXml is 1.
        /// </summary>
        [EnumMember]
        DataContractXml,
        /// <summary>
        /// DataContractJson is 2.
        /// </summary>
        [EnumMember]
        DataContractJson,
        /// <summary>
        /// NewtonsoftJson is 3.
        /// </summary>
        [EnumMember]
        NewtonsoftJson,
        /// <summary>
        /// GalriVoJson is 4.
        /// </summary>
        [EnumMember]
        GalriVoJson,
        /// <summary>
        /// GalriVoBinary is 5; new formats appended after it keep existing values stable.
        /// </summary>
        [EnumMember]
        GalriVoBinary
    }
}
