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
        GalriVoBinary,

        // The names below are the ones callers use for the formats above.

        /// <summary>Same as <see cref="XmlSerializer"/>.</summary>
        Xml = XmlSerializer,
        /// <summary>Same as <see cref="XmlSerializer"/>.</summary>
        XDocument = XmlSerializer,
        /// <summary>Same as <see cref="DataContractXml"/>.</summary>
        DataContractSerializer = DataContractXml,
        /// <summary>Same as <see cref="DataContractXml"/>.</summary>
        BinaryFormatter = DataContractXml,
        /// <summary>Same as <see cref="DataContractJson"/>.</summary>
        JSON_Portable = DataContractJson,
        /// <summary>Same as <see cref="NewtonsoftJson"/>.</summary>
        JsonSerializer = NewtonsoftJson,
        /// <summary>Same as <see cref="GalriVoJson"/>.</summary>
        JSON = GalriVoJson,
        /// <summary>Same as <see cref="GalriVoBinary"/>.</summary>
        Binary = GalriVoBinary,
        /// <summary>Same as <see cref="GalriVoBinary"/>.</summary>
        BSerialize = GalriVoBinary,
        /// <summary>Same as <see cref="GalriVoBinary"/>.</summary>
        File = GalriVoBinary,
        /// <summary>Same as <see cref="GalriVoBinary"/>: the format the scene document reader loads.</summary>
        TextBased = GalriVoBinary
    }
}
