using GalriVo.Base.Context;
using GalriVo.Base.Security;
using System;
using System.IO;

namespace GalriVo.Base.Extensions
{
    public static class CheckSumExtensions
    {
        /// <summary>
        /// Gets the file's MD5.
        /// </summary>
        /// <param name="inFile">File.</param>
        /// <returns>File's checksum.</returns>
        public static string CheckSum(this string inFile) {
            // The file is opened through the application's file helper, and the stream is disposed
            // once hashed.
            using (Stream aStream = ApplicationContext.Current.FileHelper.FileRead(inFile)) {
                return aStream.CheckSum();
            }
        }

        /// <summary>
        /// Gets the stream's MD5.
        /// </summary>
        /// <param name="inStream">File.</param>
        /// <returns>File's checksum.</returns>
        public static string CheckSum(this Stream inStream) {
            var aHash = ApplicationContext.Current.CryptoHelper.Hash(CryptoHash.Md5, inStream);
            // Hex digits in lower case with no dashes; an MD5 gives 32 characters.
            return BitConverter.ToString(aHash).Replace("-", String.Empty).ToLower();
        }
    }
}
