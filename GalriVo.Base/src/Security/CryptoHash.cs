using GalriVo.Core.Attributes;
using GalriVo.Core.Types;
using System.Runtime.Serialization;

namespace GalriVo.Base.Security
{
    /// <summary>
    /// CryptoHash enumerator. 
    /// Lists the type of hash algorithms that can be used for cryptography.
    /// </summary>
    [DataContract]
    public enum CryptoHash
    {
        /// <summary>
        /// Displays a value that indicates that the hash algorithm is SHA-1.
        /// </summary>
        [EnumMember]
        [LocalisableDescription("CryptoHash_Sha1", typeof(Properties.Resources))]
        Sha1,
        /// <summary>
        /// Specialization of the SHA256 class. Displays a value that indicates that the hash algorithm is SHA256.
        /// </summary>
        [EnumMember]
        [LocalisableDescription("CryptoHash_Sha256", typeof(Properties.Resources))]
        Sha256,

        /// <summary>
        /// Displays a value that indicates that the hash algorithm is SHA-512.
        /// </summary>
        [EnumMember]
        [LocalisableDescription("CryptoHash_Sha512", typeof(Properties.Resources))]
        Sha512,
        /// <summary>
        /// Displays a value that indicates that the hash algorithm is MD5.
        /// </summary>
        [EnumMember]
        [LocalisableDescription("CryptoHash_Md5", typeof(Properties.Resources))]
        Md5,
    }
}
