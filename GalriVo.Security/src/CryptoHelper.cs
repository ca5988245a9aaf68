/*
 * Exposes the Crypto class through an instance that implements ICryptoHelper and IHelper, and adds
 * a hash over a stream. Encrypt and Decrypt forward unchanged, while the string and byte Hash
 * overloads map the CryptoHash value onto the matching Crypto method.
 */
using System;
using System.IO;
using GalriVo.Base.Security;
using GalriVo.Core.Helpers;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
namespace GalriVo.Security
{
    public class CryptoHelper : ICryptoHelper, IHelper
    {
        public string Encrypt(string inData)
        {
            return Crypto.Encrypt(inData);
        }

        public string Encrypt(string inData, string inKey)
        {
            return Crypto.Encrypt(inData, inKey);
        }

        public string Decrypt(string inData)
        {
            return Crypto.Decrypt(inData);
        }

        public string Decrypt(string inData, string inKey)
        {
            return Crypto.Decrypt(inData, inKey);
        }
        /// <summary>
        /// The stream is read from its current position in 4096-byte chunks until Read returns 0,
        /// and it is neither rewound nor closed. For example, 10,000 bytes go in as 4096, 4096 and
        /// 1808. An unknown hash value throws before any byte is read.
        /// </summary>
        public byte[] Hash(CryptoHash inHash, Stream inStream)
        {
            IDigest digest;
            switch (inHash)
            {
                case CryptoHash.Sha1: digest = new Sha1Digest(); break;
                case CryptoHash.Sha256: digest = new Sha256Digest(); break;
                case CryptoHash.Sha512: digest = new Sha512Digest(); break;
                case CryptoHash.Md5: digest = new MD5Digest(); break;
                default: throw new ArgumentOutOfRangeException("inHash");
            }
            var buffer = new byte[4096];
            int read;
            while ((read = inStream.Read(buffer, 0, buffer.Length)) > 0)
                digest.BlockUpdate(buffer, 0, read);
            var outBytes = new byte[digest.GetDigestSize()];
            digest.DoFinal(outBytes, 0);
            return outBytes;
        }
        /// <summary>
        /// Returns base64 of the digest of the UTF-16 bytes and throws on an empty string, whereas
        /// the byte overload below hashes an empty array.
        /// </summary>
        public string Hash(CryptoHash inHash, string inData)
        {
            switch (inHash)
            {
                case CryptoHash.Sha1: return Crypto.ConvertSha1(inData);
                case CryptoHash.Sha256: return Crypto.ConvertSha256(inData);
                case CryptoHash.Sha512: return Crypto.ConvertSha512(inData);
                case CryptoHash.Md5: return Crypto.ConvertMd5(inData);
                default: throw new ArgumentOutOfRangeException("inHash");
            }
        }

        public byte[] Hash(CryptoHash inHash, byte[] inData)
        {
            switch (inHash)
            {
                case CryptoHash.Sha1: return Crypto.ConvertSha1(inData);
                case CryptoHash.Sha256: return Crypto.ConvertSha256(inData);
                case CryptoHash.Sha512: return Crypto.ConvertSha512(inData);
                case CryptoHash.Md5: return Crypto.ConvertMd5(inData);
                default: throw new ArgumentOutOfRangeException("inHash");
            }
        }
    }
}
