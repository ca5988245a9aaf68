/*
 * Turns strings into AES ciphertext and back, and computes SHA-1, SHA-256, SHA-512 and MD5
 * digests, all through BouncyCastle. Encrypt and Decrypt check their arguments, then AESEncryption
 * or AESDecryption builds a fresh BCEngine with AES and PKCS7 padding for that one call. BCEngine
 * turns the text into UTF-16 bytes, runs the cipher and base64-encodes the result. Each hash has a
 * byte overload that computes the digest and a string overload that hashes the UTF-16 bytes and
 * returns base64.
 */
using System;
using System.Text;
namespace GalriVo.Security
{
    using Org.BouncyCastle.Crypto;
    using Org.BouncyCastle.Crypto.Digests;
    using Org.BouncyCastle.Crypto.Engines;
    using Org.BouncyCastle.Crypto.Paddings;
    using Org.BouncyCastle.Crypto.Parameters;
    public static class Crypto
    {
        /// <summary>
        /// Key used by the one-argument Encrypt and Decrypt overloads, so text encrypted with it
        /// can only be decrypted with it.
        /// </summary>
        const string key = "KEY_PLACEHOLDER!";
        public static string Encrypt(string inData) { return Encrypt(inData, key); }
        /// <summary>
        /// Empty strings are rejected like null, so an empty plaintext or key throws
        /// ArgumentNullException. The key is not hashed: its UTF-16 bytes become the AES key, so it
        /// must give 16, 24 or 32 bytes, that is 8, 12 or 16 characters.
        /// </summary>
        public static string Encrypt(string inData, string inKey)
        {
            if (string.IsNullOrEmpty(inData))
                throw new ArgumentNullException("inData");
            if (string.IsNullOrEmpty(inKey))
                throw new ArgumentNullException("inKey");
            return AESEncryption(inData, inKey);
        }
        public static string Decrypt(string inData) { return Decrypt(inData, key); }
        /// <summary>
        /// Expects base64 text that Encrypt produced with the same key. Text that is not base64
        /// fails in Convert.FromBase64String, and a wrong key usually shows up as a padding error.
        /// </summary>
        public static string Decrypt(string inData, string inKey)
        {
            if (string.IsNullOrEmpty(inData))
                throw new ArgumentNullException("inData");
            if (string.IsNullOrEmpty(inKey))
                throw new ArgumentNullException("inKey");
            return AESDecryption(inData, inKey);
        }
        /// <summary>
        /// Example: "ab" is 4 UTF-16 bytes, PKCS7 pads it to one 16-byte block with twelve bytes of
        /// value 12, and base64 of 16 bytes is 24 characters.
        /// </summary>
        static string AESEncryption(string plain, string inKey)
        {
            var bcEngine = new BCEngine(new AesEngine(), Encoding.Unicode);
            bcEngine.SetPadding(new Pkcs7Padding());
            return bcEngine.InternalEncrypt(plain, inKey);
        }
        static string AESDecryption(string cipher, string inKey)
        {
            var bcEngine = new BCEngine(new AesEngine(), Encoding.Unicode);
            bcEngine.SetPadding(new Pkcs7Padding());
            return bcEngine.InternalDecrypt(cipher, inKey);
        }
        /// <summary>
        /// The string is hashed as UTF-16, so the result differs from a digest over the UTF-8 bytes
        /// of the same text. SHA-256 gives 32 bytes, which base64 turns into 44 characters.
        /// </summary>
        public static string ConvertSha256(string inData)
        {
            if (string.IsNullOrEmpty(inData))
                throw new ArgumentNullException("inData");
            return Convert.ToBase64String(ConvertSha256(Encoding.Unicode.GetBytes(inData)));
        }
        /// <summary>
        /// Unlike the string overload, this accepts an empty array and hashes it.
        /// </summary>
        public static byte[] ConvertSha256(byte[] inData)
        {
            if (inData == null)
                throw new ArgumentNullException("inData");
            var messageDigest = new Sha256Digest();
            messageDigest.BlockUpdate(inData, 0, inData.Length);
            var outBytes = new byte[messageDigest.GetDigestSize()];
            messageDigest.DoFinal(outBytes, 0);
            return outBytes;
        }
        /// <summary>
        /// SHA-512 gives 64 bytes, which become 88 base64 characters.
        /// </summary>
        public static string ConvertSha512(string inData)
        {
            if (string.IsNullOrEmpty(inData))
                throw new ArgumentNullException("inData");
            return Convert.ToBase64String(ConvertSha512(Encoding.Unicode.GetBytes(inData)));
        }
        public static byte[] ConvertSha512(byte[] inData)
        {
            if (inData == null)
                throw new ArgumentNullException("inData");
            var messageDigest = new Sha512Digest();
            messageDigest.BlockUpdate(inData, 0, inData.Length);
            var outBytes = new byte[messageDigest.GetDigestSize()];
            messageDigest.DoFinal(outBytes, 0);
            return outBytes;
        }
        /// <summary>
        /// SHA-1 gives 20 bytes, which become 28 base64 characters.
        /// </summary>
        public static string ConvertSha1(string inData)
        {
            if (string.IsNullOrEmpty(inData))
                throw new ArgumentNullException("inData");
            return Convert.ToBase64String(ConvertSha1(Encoding.Unicode.GetBytes(inData)));
        }
        public static byte[] ConvertSha1(byte[] inData)
        {
            if (inData == null)
                throw new ArgumentNullException("inData");
            var messageDigest = new Sha1Digest();
            messageDigest.BlockUpdate(inData, 0, inData.Length);
            var outBytes = new byte[messageDigest.GetDigestSize()];
            messageDigest.DoFinal(outBytes, 0);
            return outBytes;
        }
        /// <summary>
        /// MD5 gives 16 bytes, which become 24 base64 characters.
        /// </summary>
        public static string ConvertMd5(string inData)
        {
            if (string.IsNullOrEmpty(inData))
                throw new ArgumentNullException("inData");
            return Convert.ToBase64String(ConvertMd5(Encoding.Unicode.GetBytes(inData)));
        }
        public static byte[] ConvertMd5(byte[] inData)
        {
            if (inData == null)
                throw new ArgumentNullException("inData");
            var messageDigest = new MD5Digest();
            messageDigest.BlockUpdate(inData, 0, inData.Length);
            var outBytes = new byte[messageDigest.GetDigestSize()];
            messageDigest.DoFinal(outBytes, 0);
            return outBytes;
        }
        /// <summary>
        /// Pairs a block cipher with a text encoding and an optional padding, and each Crypto call
        /// builds its own instance.
        /// </summary>
        class BCEngine
        {
            readonly Encoding encoding;
            readonly IBlockCipher blockCipher;
            IBlockCipherPadding padding;
            public BCEngine(IBlockCipher inBlockCipher, Encoding inEncoding)
            {
                blockCipher = inBlockCipher;
                encoding = inEncoding;
            }
            /// <summary>
            /// A null argument is ignored and keeps the earlier padding. If none is ever set,
            /// PaddedBufferedBlockCipher falls back to its default PKCS7 padding.
            /// </summary>
            public void SetPadding(IBlockCipherPadding inPadding)
            {
                if (inPadding != null)
                    padding = inPadding;
            }
            public string InternalEncrypt(string plain, string key)
            {
                var cipher = BouncyCastleCrypto(true, encoding.GetBytes(plain), key);
                return Convert.ToBase64String(cipher);
            }
            public string InternalDecrypt(string inCipher, string inKey)
            {
                var plainBytes = BouncyCastleCrypto(false, Convert.FromBase64String(inCipher), inKey);
                return encoding.GetString(plainBytes, 0, plainBytes.Length);
            }
            /// <summary>
            /// A new PaddedBufferedBlockCipher is built each time, so no buffered bytes carry over
            /// between calls. No IV or chaining mode is used, so the same plaintext and key always
            /// give the same ciphertext. A CryptoException, such as bad padding on decrypt, is
            /// rethrown as a new CryptoException that carries only the message. A key of the wrong
            /// length raises an ArgumentException from the AES engine, which passes through
            /// uncaught.
            /// </summary>
            private byte[] BouncyCastleCrypto(bool inForEncrypt, byte[] inData, string inKey)
            {
                try
                {
                    var cipher = padding == null ? new PaddedBufferedBlockCipher(blockCipher) : new PaddedBufferedBlockCipher(blockCipher, padding);
                    byte[] keyByte = encoding.GetBytes(inKey);
                    cipher.Init(inForEncrypt, new KeyParameter(keyByte));
                    return cipher.DoFinal(inData);
                }
                catch (CryptoException exception) { throw new CryptoException(exception.Message); }
            }
        }
    }
}
