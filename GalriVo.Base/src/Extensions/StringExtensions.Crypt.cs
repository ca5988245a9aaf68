/*
 * String extensions that hand encryption, decryption and hashing to the crypto helper of the
 * current application context. Each method returns a null or empty input unchanged without calling
 * the helper. The key overloads pass the caller's key through, and the other overloads leave the
 * key choice to the helper. The output format is also determined by the helper.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Security;

namespace GalriVo.Base.Extensions
{
    public static class EncryptString
    {
        public static string Encrypt(this string inToEncrypt)
        {
            if (string.IsNullOrEmpty(inToEncrypt))
            {
                return inToEncrypt;
            }

            return ApplicationContext.Current.CryptoHelper.Encrypt(inToEncrypt);
        }

        /// <summary>
        /// Strings encrypted with an explicit key are expected to be decrypted with the same key
        /// through the matching Decrypt overload.
        /// </summary>
        public static string Encrypt(this string inToEncrypt, string inKey)
        {
            if (string.IsNullOrEmpty(inToEncrypt))
            {
                return inToEncrypt;
            }

            return ApplicationContext.Current.CryptoHelper.Encrypt(inToEncrypt, inKey);
        }

        public static string Decrypt(this string inToDecrypt)
        {
            if (string.IsNullOrEmpty(inToDecrypt))
            {
                return inToDecrypt;
            }

            return ApplicationContext.Current.CryptoHelper.Decrypt(inToDecrypt);
        }

        public static string Decrypt(this string inToDecrypt, string inKey)
        {
            if (string.IsNullOrEmpty(inToDecrypt))
            {
                return inToDecrypt;
            }

            return ApplicationContext.Current.CryptoHelper.Decrypt(inToDecrypt, inKey);
        }

        /// <summary>
        /// The four hash methods differ only in the CryptoHash value they pass: SHA-1 here, then
        /// SHA-256, SHA-512 and MD5.
        /// </summary>
        public static string HashSha1(this string inToEncrypt)
        {
            if (string.IsNullOrEmpty(inToEncrypt))
            {
                return inToEncrypt;
            }

            return ApplicationContext.Current.CryptoHelper.Hash(CryptoHash.Sha1, inToEncrypt);
        }

        public static string HashSha256(this string inToEncrypt)
        {
            if (string.IsNullOrEmpty(inToEncrypt))
            {
                return inToEncrypt;
            }

            return ApplicationContext.Current.CryptoHelper.Hash(CryptoHash.Sha256, inToEncrypt);
        }

        public static string HashSha512(this string inToEncrypt)
        {
            if (string.IsNullOrEmpty(inToEncrypt))
            {
                return inToEncrypt;
            }

            return ApplicationContext.Current.CryptoHelper.Hash(CryptoHash.Sha512, inToEncrypt);
        }

        public static string HashMd5(this string inToEncrypt)
        {
            if (string.IsNullOrEmpty(inToEncrypt))
            {
                return inToEncrypt;
            }

            return ApplicationContext.Current.CryptoHelper.Hash(CryptoHash.Md5, inToEncrypt);
        }
    }
}
