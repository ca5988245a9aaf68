/*
 * Builds a per-machine identifier string and serves it through Id, alongside a few fixed client
 * fields. Id calls HardwareInfo.GenerateUID once with a fixed application string and caches the
 * result. GenerateUID joins that string with the processor id, baseboard serial and C: volume
 * serial read through WMI. It then hashes them with MD5 and writes the 16 hash bytes as four
 * hyphen-separated base-36 groups through BASE36.Encode. Each WMI read returns an empty string on
 * failure, so missing hardware data changes the hash input instead of stopping generation.
 */
using GalriVo.Core;
using GalriVo.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace TelmeTro.Helpers
{
    internal sealed class DeviceClientInfosHelper : IDeviceClientInfosHelper
    {
        /// <summary>
        /// Stays null until GenerateUID succeeds once; after that every Id read returns the same
        /// string.
        /// </summary>
        private string cachedId;

        public DeviceClientInfosHelper()
        {
            cachedId = null;
        }

        public string FriendlyName => string.Empty;

        public string Id
        {
            get
            {
                // If generation throws, the exception is swallowed and cachedId stays null, so Id
                // returns null and the next read tries again.
                if (this.cachedId is null)
                {
                    try
                    {
                        cachedId = HardwareInfo.GenerateUID("GalriVo'Server");
                    }
                    catch (Exception) { }
                }
                return this.cachedId;
            }
        }

        public string OperatingSystem => string.Empty;

        public string UserName => Environment.UserName;

        /// <summary>
        /// BASE36 encoder utility class
        /// </summary>
        private class BASE36
        {
            /// <summary>
            /// The digit value of each character is its index here: '0'..'9' are 0..9 and 'A'..'Z'
            /// are 10..35; lowercase letters are not in the list.
            /// </summary>
            private const string _charList = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            private static readonly char[] _charArray = _charList.ToCharArray();

            /// <summary>
            /// Decode from Base36 notation to long
            /// </summary>
            /// <param name="input"></param>
            /// <returns></returns>
            public static long Decode(string input)
            {
                // Walks from the rightmost character, giving each one the weight 36^position; for
                // "1Z", Z adds 35*1 and 1 adds 1*36, so the result is 71. An empty input returns
                // 0.
                long returnValue = 0;
                double iterate = 0;

                for (int i = input.Length - 1; i >= 0; i--)
                {
                    char c = input[i];
                    var idx = _charList.IndexOf(c);
                    if (idx > -1)
                    {
                        returnValue = returnValue + idx * (long)System.Math.Pow(_charList.Length, iterate);
                    }
                    else
                    {
                        // A character outside the alphabet, lowercase included, makes the whole
                        // result -1.
                        return -1; // failed; input contains a non-alphabet character
                    }
                    iterate++;
                }

                return returnValue;
            }

            /// <summary>
            /// Encode uint to Base36 notation
            /// </summary>
            /// <param name="input"></param>
            /// <returns></returns>
            public static string Encode(ulong input)
            {
                // Repeated division produces digits least significant first, so the string is
                // reversed at the end; for 71, 71%36=35 gives 'Z', 71/36=1 gives '1', and "Z1"
                // reverses to "1Z". The do-while makes an input of 0 encode as "0".
                var sb = new StringBuilder();
                do
                {
                    sb.Append(_charArray[input % (ulong)_charList.Length]);
                    input /= (ulong)_charList.Length;
                } while (input != 0);

                return Reverse(sb.ToString());
            }

            private static string Reverse(string s)
            {
                char[] charArray = s.ToCharArray();
                Array.Reverse(charArray);
                return new string(charArray);
            }
        }

        /// <summary>
        /// Collect information about user's device and turn it into a readable string.
        /// </summary>
        private static class HardwareInfo
        {
            #region Methods

            /// <summary>
            /// Retrieves a unique, human readable hardware id of this computer.
            /// </summary>
            /// <returns></returns>
            public static string GenerateUID(string appName)
            {
                // The parts are joined with no separator, and any part that could not be read is
                // empty.
                string information = appName + GetProcessorId() + GetMotherboardID() + GetDiskVolumeSerialNumber();

                byte[] ba_information = Encoding.UTF8.GetBytes(information);

                MD5CryptoServiceProvider md5CSP = new MD5CryptoServiceProvider();

                // MD5 yields 16 bytes, which the four slices below read as four 32-bit values at
                // offsets 0, 4, 8 and 12.
                byte[] bytes = md5CSP.ComputeHash(ba_information);

                // ToUInt32 uses the machine byte order. Each value is at most 4294967295, which
                // fits in seven base-36 digits, and groups are not padded, so group lengths vary.
                var p1 = BASE36.Encode(BitConverter.ToUInt32(bytes, 0));
                var p2 = BASE36.Encode(BitConverter.ToUInt32(bytes, 4));
                var p3 = BASE36.Encode(BitConverter.ToUInt32(bytes, 8));
                var p4 = BASE36.Encode(BitConverter.ToUInt32(bytes, 12));

                return string.Format("{0}-{1}-{2}-{3}", p1, p2, p3, p4);
            }

            /// <summary>
            /// Get UID as bytes. An exception will be thrown if UID is in invalid format
            /// </summary>
            /// <param name="UID"></param>
            /// <returns></returns>
            public static byte[] GetUIDInBytes(string UID)
            {
                // Only the group count is checked here. Each group is decoded to a long, and the
                // first four bytes of that long are copied into place. On little-endian machines
                // this rebuilds the byte layout that GenerateUID read with ToUInt32. A group with
                // a character outside the alphabet decodes to -1, so its four bytes become 0xFF.
                string[] parts = UID.Split('-');
                if (parts.Length != 4)
                    throw new ArgumentException("Wrong UID");

                byte[] result = new byte[16];

                Buffer.BlockCopy(BitConverter.GetBytes(BASE36.Decode(parts[0])), 0, result, 0, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(BASE36.Decode(parts[1])), 0, result, 4, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(BASE36.Decode(parts[2])), 0, result, 8, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(BASE36.Decode(parts[3])), 0, result, 12, 4);

                return result;
            }

            /// <summary>
            /// Validate UID format
            /// </summary>
            /// <param name="UID"></param>
            /// <returns></returns>
            public static bool ValidateUIDFormat(string UID)
            {
                // Only blank input and the count of hyphen-separated parts are checked; the
                // characters in each group are not, so "---" (four empty parts) passes.
                if (string.IsNullOrWhiteSpace(UID))
                    return false;

                string[] parts = UID.Split('-');
                if (parts.Length != 4)
                    return false;

                return true;
            }

            #endregion Methods

            #region Private Methods

            /// <summary>
            /// Gets the volume serial number.
            /// </summary>
            /// <returns></returns>
            private static string GetDiskVolumeSerialNumber()
            {
                try
                {
                    // Binds to the WMI instance for the C: logical disk; Get loads its properties,
                    // and any failure, including a missing property value, falls to the catch and
                    // yields an empty string.
                    ManagementObject disk = new ManagementObject("Win32_LogicalDisk.deviceid=\"c:\"");
                    disk.Get();

                    return disk["VolumeSerialNumber"].ToString();
                }
                catch
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Gets the processor id.
            /// </summary>
            /// <returns></returns>
            private static string GetProcessorId()
            {
                try
                {
                    ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select ProcessorId From Win32_processor");
                    ManagementObjectCollection manageObjRecords = searcher.Get();

                    var processorId = string.Empty;

                    // Only the first returned processor record is used; with no records the empty
                    // string is returned.
                    foreach (ManagementObject obj in manageObjRecords)
                    {
                        processorId = obj["ProcessorId"].ToString();
                        break;
                    }
                    return processorId;
                }
                catch
                {
                    return string.Empty;
                }
            }
            /// <summary>
            /// Gets the motherboard id
            /// </summary>
            /// <returns></returns>
            private static string GetMotherboardID()
            {
                try
                {
                    ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select SerialNumber From Win32_BaseBoard");
                    ManagementObjectCollection manageObjRecords = searcher.Get();

                    var motherboardId = string.Empty;

                    // Like GetProcessorId, takes the first baseboard record's serial, or empty if
                    // there is none or the query fails.
                    foreach (ManagementObject obj in manageObjRecords)
                    {
                        motherboardId = obj["SerialNumber"].ToString();
                        break;
                    }
                    return motherboardId;
                }
                catch
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Enumerates substrings after splitting data by specified length
            /// </summary>
            /// <param name="input"></param>
            /// <param name="partLength"></param>
            /// <returns></returns>
            private static IEnumerable<string> SplitInParts(string input, int partLength)
            {
                // As an iterator method, these argument checks run only when enumeration starts,
                // not when the method is called.
                if (input == null)
                    throw new ArgumentNullException("input");
                if (partLength <= 0)
                    throw new ArgumentException("Part length has to be positive.", "partLength");

                // The last part holds the remainder; "ABCDE" with length 2 yields "AB", "CD", "E".
                for (var i = 0; i < input.Length; i += partLength)
                    yield return input.Substring(i, Math.Min(partLength, input.Length - i));
            }

            #endregion Private Methods
        }
    }
}
