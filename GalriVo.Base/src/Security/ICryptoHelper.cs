/*
 * Declares encryption and decryption of strings, with or without an explicit key, and hashing of a
 * Stream, byte array or string by a CryptoHash algorithm; only the string overload of Hash returns
 * a string.
 */
using System.IO;
using GalriVo.Core.Helpers;

namespace GalriVo.Base.Security
{
    public interface ICryptoHelper : IHelper
    {
        #region Methods.Encrypt

        string Encrypt(string inData);

        string Encrypt(string inData, string inKey);
        #endregion Methods.Encrypt

        #region Methods.Decrypt

        string Decrypt(string inData);

        string Decrypt(string inData, string inKey);
        #endregion Methods.Decrypt

        #region Methods.Hash

        byte[] Hash(CryptoHash inHash, Stream inStream);

        byte[] Hash(CryptoHash inHash, byte[] inData);

        string Hash(CryptoHash inHash, string inData);
        #endregion Methods.Hash
    }
}
