/*
 * Wraps a list of directory user accounts read from a JSON object whose array sits under the key
 * "value". It converts that object to and from text with DataContractJsonSerializer, using the
 * knownTypes list of AzureAdUserAccount.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.IO;

namespace GalriVo.Base.Data
{
    [DataContract]
    public class AzureAdUserAccounts
    {
        /// <summary>
        /// Name maps this property to the JSON key "value". A null list is omitted on write.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false, Name = "value")]
        public List<AzureAdUserAccount> Accounts { get; set; }

        /// <summary>
        /// Decodes the text as UTF-8 and reads the wrapper. Each array element becomes an
        /// AzureAdUserAccount.
        /// </summary>
        public static AzureAdUserAccounts ToObject(string inJson)
        {
            using (MemoryStream mStream = new MemoryStream(UTF8Encoding.UTF8.GetBytes(inJson)))
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(AzureAdUserAccounts), AzureAdUserAccount.knownTypes);

                return (AzureAdUserAccounts)serializer.ReadObject(mStream);
            }
        }

        /// <summary>
        /// Writes the wrapper as JSON and returns the whole stream buffer decoded as UTF-8.
        /// </summary>
        public static string FromObjects(AzureAdUserAccounts inAzureAdUserAccounts)
        {
            using (MemoryStream mStream = new MemoryStream())
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(AzureAdUserAccounts), AzureAdUserAccount.knownTypes);

                serializer.WriteObject(mStream, inAzureAdUserAccounts);

                byte[] mArray = mStream.ToArray();

                return UTF8Encoding.UTF8.GetString(mArray, 0, mArray.Length);
            }
        }
    }
}
