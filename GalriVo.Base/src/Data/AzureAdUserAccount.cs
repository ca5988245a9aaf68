/*
 * Holds one directory user account as a JSON data contract and converts it to and from JSON text
 * with DataContractJsonSerializer, using the knownTypes list that AzureAdUserAccounts also uses.
 * Besides the directory fields, it carries ten fixed subscription slots and ten fixed device
 * slots. The Get, Set and Add methods map an index from 0 to 9 onto those properties, and the Add
 * methods fill the lowest empty slot. Every data member sets EmitDefaultValue to false, so null
 * references, false non-nullable booleans and an empty Guid are left out of the JSON. GetUserName
 * and GetEmail derive display values from the name and mail fields.
 */
using GalriVo.Base.Context;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.IO;

namespace GalriVo.Base.Data
{
    /// <summary>
    /// Only members marked DataMember take part in serialization. None of them sets a Name, so each
    /// JSON key is the property name exactly as written, including the lowercase ones. Matching is
    /// case-sensitive, so a key spelled with different casing is not read.
    /// </summary>
    [DataContract]
    public class AzureAdUserAccount
    {
        /// <summary>
        /// Passed to every serializer built here and in AzureAdUserAccounts. This lets the nested
        /// contract types in the lists and slots resolve when reading and writing.
        /// </summary>
        internal static Type[] knownTypes = new Type[] { typeof(AzureAdUserAccount),
                                                typeof(AssignedLicense),
                                                typeof(AssignedPlan),
                                                typeof(PasswordProfile),
                                                typeof(ProvisioningError),
                                                typeof(SignInName),
                                                typeof(UserIdentity),
                                                typeof(UserSubscriptionData),
                                                typeof(UserDeviceData)
        };

        /// <summary>
        /// Matches the ten properties Subscription_00 to Subscription_09 and the valid index range
        /// 0 to 9 of GetSubscription and SetSubscription. It is not used by the methods themselves,
        /// so changing it alone does not add slots.
        /// </summary>
        public const int SubscriptionPropertyNumber = 10;

        /// <summary>
        /// A null slot is treated as empty by AddSubscription and is omitted from the JSON. After a
        /// round trip, the object therefore keeps exactly the slots that were filled.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public UserSubscriptionData Subscription_00 { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public UserSubscriptionData Subscription_01 { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public UserSubscriptionData Subscription_02 { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public UserSubscriptionData Subscription_03 { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public UserSubscriptionData Subscription_04 { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public UserSubscriptionData Subscription_05 { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public UserSubscriptionData Subscription_06 { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public UserSubscriptionData Subscription_07 { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public UserSubscriptionData Subscription_08 { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public UserSubscriptionData Subscription_09 { get; set; }

        /// <summary>
        /// Matches the ten properties Device_00 to Device_09 and the index range 0 to 9 of
        /// GetDevice and SetDevice.
        /// </summary>
        public const int DevicePropertyNumber = 10;

        /// <summary>
        /// A null device slot counts as free for AddDevice and is not written to the JSON.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public UserDeviceData Device_00 { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public UserDeviceData Device_01 { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public UserDeviceData Device_02 { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public UserDeviceData Device_03 { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public UserDeviceData Device_04 { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public UserDeviceData Device_05 { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public UserDeviceData Device_06 { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public UserDeviceData Device_07 { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public UserDeviceData Device_08 { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public UserDeviceData Device_09 { get; set; }

        /// <summary>
        /// Since false is the default, a false value is not written. When reading, an absent key
        /// also gives false, so false and missing look the same in the JSON.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool MustResetPassword { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Language { get; set; }

        /// <summary>
        /// The consent values, including the date-times, are kept as plain strings, with no parsing
        /// or format check here.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string TermsOfUseConsentChoice { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string TermsOfUseConsentDateTime { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string TermsOfUseConsentVersion { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string PrivacyPolicyConsentChoice { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string PrivacyPolicyConsentDateTime { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string PrivacyPolicyConsentVersion { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string CommercialPromotionConsentChoice { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string CommercialPromotionConsentDateTime { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string CommercialPromotionConsentVersion { get; set; }

        /// <summary>
        /// Like MustResetPassword, a false value is dropped on write and restored as false on read.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool HaveSendWelcomeEmail { get; set; }

        /// <summary>
        /// A Guid.Empty identifier is the default value and is therefore left out of the output.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid objectId { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public object deletionTimestamp { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool accountEnabled { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public object ageGroup { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<AssignedLicense> assignedLicenses { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<AssignedPlan> assignedPlans { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string city { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public object companyName { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public object consentProvidedForMinor { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string country { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string createdDateTime { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string creationType { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public object department { get; set; }

        /// <summary>
        /// Being nullable, the default is null rather than false. Null is omitted, but an explicit
        /// false is still written.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? dirSyncEnabled { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string displayName { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string employeeId { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string facsimileTelephoneNumber { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string givenName { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string immutableId { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public object isCompromised { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string jobTitle { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public object lastDirSyncTime { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public object legalAgeGroupClassification { get; set; }

        /// <summary>
        /// Second source tried by GetEmail, used only when no email-type sign-in name has a value.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string mail { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string mailNickname { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string mobile { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public object onPremisesDistinguishedName { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string onPremisesSecurityIdentifier { get; set; }

        /// <summary>
        /// Last source tried by GetEmail, which takes the first non-empty entry in list order.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<string> otherMails { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string passwordPolicies { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false), DefaultValue(null)]
        public PasswordProfile passwordProfile { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string physicalDeliveryOfficeName { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string postalCode { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string preferredLanguage { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<object> provisionedPlans { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<ProvisioningError> provisioningErrors { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<string> proxyAddresses { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public object refreshTokensValidFromDateTime { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? showInAddressList { get; set; }

        /// <summary>
        /// First source tried by GetEmail. Only entries whose type is exactly "emailAddress" are
        /// considered.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<SignInName> signInNames { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string sipProxyAddress { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string state { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string streetAddress { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string surname { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string telephoneNumber { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public object usageLocation { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<UserIdentity> userIdentities { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string userPrincipalName { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public object userState { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public object userStateChangedOn { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string userType { get; set; }

        /// <summary>
        /// String concatenation treats a null part as empty. For example, givenName "Ana" with a
        /// null surname gives "Ana " with a trailing space, and both null give a single space; the
        /// result is never null.
        /// </summary>
        public string GetUserName()
        {
            return givenName + " " + surname;
        }

        /// <summary>
        /// Tries three sources in a fixed priority and returns the first non-empty address, or null
        /// when none has one. Example: signInNames holds one "userName" entry, mail is empty and
        /// otherMails is { "", "b@x" }; the loop skips the userName entry, mail is skipped, and
        /// "b@x" is returned.
        /// </summary>
        public string GetEmail()
        {
            if (signInNames != null)
            {
                for (int i = 0; i < signInNames.Count; i++)
                {
                    SignInName signInName = signInNames[i];

                    // The type check is ordinal and case-sensitive, so "EmailAddress" does not
                    // match. A matching entry with an empty value is skipped so later entries or
                    // sources can still supply an address.
                    if (String.Equals(signInName.type, "emailAddress") && !String.IsNullOrEmpty(signInName.value))
                    {
                        return signInName.value;
                    }
                }
            }

            // Reached only when no sign-in name produced an address.
            if (!String.IsNullOrEmpty(mail))
            {
                return mail;
            }

            // Empty strings in the list are skipped rather than returned.
            if (otherMails != null)
            {
                for (int i = 0; i < otherMails.Count; i++)
                {
                    string email = otherMails[i];

                    if (!String.IsNullOrEmpty(email))
                    {
                        return email;
                    }
                }
            }

            // Null means that no source held a non-empty address; callers must handle it.
            return null;
        }

        /// <summary>
        /// Encodes the text as UTF-8 bytes and reads one account from a memory stream. JSON keys
        /// missing from the text leave the matching properties at their defaults. Malformed JSON
        /// makes ReadObject throw a SerializationException.
        /// </summary>
        public static AzureAdUserAccount ToObject(string inJson)
        {
            using (MemoryStream mStream = new MemoryStream(UTF8Encoding.UTF8.GetBytes(inJson)))
            {
                // A new serializer is built on each call with the shared knownTypes, so nothing is
                // cached between calls.
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(AzureAdUserAccount), knownTypes);

                return (AzureAdUserAccount)serializer.ReadObject(mStream);
            }
        }

        /// <summary>
        /// Writes the account into a memory stream as JSON and decodes the bytes back to a string
        /// as UTF-8. Default-valued members are absent from the result.
        /// </summary>
        public static string FromObject(AzureAdUserAccount inAzureAdUserAccount)
        {
			using (MemoryStream mStream = new MemoryStream())
			{
				DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(AzureAdUserAccount), knownTypes);

				serializer.WriteObject(mStream, inAzureAdUserAccount);

				// ToArray copies the whole written buffer regardless of the stream position, so no
				// rewind is needed before decoding.
				byte[] mArray = mStream.ToArray();

				return UTF8Encoding.UTF8.GetString(mArray, 0, mArray.Length);
			}
        }

        /// <summary>
        /// Maps index 0 to Subscription_00 through index 9 to Subscription_09.
        /// </summary>
        public UserSubscriptionData GetSubscription(int inIndix)
        {
            switch(inIndix)
            {
                case 0:
                    return Subscription_00;
                case 1:
                    return Subscription_01;
                case 2:
                    return Subscription_02;
                case 3:
                    return Subscription_03;
                case 4:
                    return Subscription_04;
                case 5:
                    return Subscription_05;
                case 6:
                    return Subscription_06;
                case 7:
                    return Subscription_07;
                case 8:
                    return Subscription_08;
                case 9:
                    return Subscription_09;
                // An index outside 0 to 9 returns null, the same as an empty slot. A caller cannot
                // tell a bad index from a free slot.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Stores a value in the slot chosen by index. Passing null clears that slot, which
        /// AddSubscription will then reuse.
        /// </summary>
        public void SetSubscription(int inIndix, UserSubscriptionData inSubscription)
        {
            switch (inIndix)
            {
                case 0:
                    Subscription_00 = inSubscription;
                    break;
                case 1:
                    Subscription_01 = inSubscription;
                    break;
                case 2:
                    Subscription_02 = inSubscription;
                    break;
                case 3:
                    Subscription_03 = inSubscription;
                    break;
                case 4:
                    Subscription_04 = inSubscription;
                    break;
                case 5:
                    Subscription_05 = inSubscription;
                    break;
                case 6:
                    Subscription_06 = inSubscription;
                    break;
                case 7:
                    Subscription_07 = inSubscription;
                    break;
                case 8:
                    Subscription_08 = inSubscription;
                    break;
                case 9:
                    Subscription_09 = inSubscription;
                    break;
                // An index outside 0 to 9 is ignored without error, and nothing is stored.
                default:
                    break;
            }
        }

        /// <summary>
        /// Scans the slots from 00 upward and stores the value in the first null one. Example: with
        /// slots 00 and 01 filled and 02 cleared by SetSubscription(2, null), the new value goes
        /// into 02 even though 03 may be filled.
        /// </summary>
        public bool AddSubscription(UserSubscriptionData inSubscription)
        {
            if(Subscription_00 == null)
            {
                Subscription_00 = inSubscription;
                return true;
            }
            else if(Subscription_01 == null)
            {
                Subscription_01 = inSubscription;
                return true;
            }
            else if (Subscription_02 == null)
            {
                Subscription_02 = inSubscription;
                return true;
            }
            else if (Subscription_03 == null)
            {
                Subscription_03 = inSubscription;
                return true;
            }
            else if (Subscription_04 == null)
            {
                Subscription_04 = inSubscription;
                return true;
            }
            else if (Subscription_05 == null)
            {
                Subscription_05 = inSubscription;
                return true;
            }
            else if (Subscription_06 == null)
            {
                Subscription_06 = inSubscription;
                return true;
            }
            else if (Subscription_07 == null)
            {
                Subscription_07 = inSubscription;
                return true;
            }
            else if (Subscription_08 == null)
            {
                Subscription_08 = inSubscription;
                return true;
            }
            else if (Subscription_09 == null)
            {
                Subscription_09 = inSubscription;
                return true;
            }
            
            // All ten slots are occupied. The object is left unchanged, and false tells the caller
            // the value was not stored.
            return false;
        }

        /// <summary>
        /// Same index mapping as GetSubscription, over Device_00 to Device_09; out-of-range indexes
        /// return null.
        /// </summary>
        public UserDeviceData GetDevice(int inIndix)
        {
            switch (inIndix)
            {
                case 0:
                    return Device_00;
                case 1:
                    return Device_01;
                case 2:
                    return Device_02;
                case 3:
                    return Device_03;
                case 4:
                    return Device_04;
                case 5:
                    return Device_05;
                case 6:
                    return Device_06;
                case 7:
                    return Device_07;
                case 8:
                    return Device_08;
                case 9:
                    return Device_09;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Out-of-range indexes are ignored; a null value frees the slot for AddDevice.
        /// </summary>
        public void SetDevice(int inIndix, UserDeviceData inDevice)
        {
            switch (inIndix)
            {
                case 0:
                    Device_00 = inDevice;
                    break;
                case 1:
                    Device_01 = inDevice;
                    break;
                case 2:
                    Device_02 = inDevice;
                    break;
                case 3:
                    Device_03 = inDevice;
                    break;
                case 4:
                    Device_04 = inDevice;
                    break;
                case 5:
                    Device_05 = inDevice;
                    break;
                case 6:
                    Device_06 = inDevice;
                    break;
                case 7:
                    Device_07 = inDevice;
                    break;
                case 8:
                    Device_08 = inDevice;
                    break;
                case 9:
                    Device_09 = inDevice;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Fills the lowest-numbered null device slot, so gaps left by SetDevice are reused before
        /// higher slots.
        /// </summary>
        public bool AddDevice(UserDeviceData inDevice)
        {
            if (Device_00 == null)
            {
                Device_00 = inDevice;
                return true;
            }
            else if (Device_01 == null)
            {
                Device_01 = inDevice;
                return true;
            }
            else if (Device_02 == null)
            {
                Device_02 = inDevice;
                return true;
            }
            else if (Device_03 == null)
            {
                Device_03 = inDevice;
                return true;
            }
            else if (Device_04 == null)
            {
                Device_04 = inDevice;
                return true;
            }
            else if (Device_05 == null)
            {
                Device_05 = inDevice;
                return true;
            }
            else if (Device_06 == null)
            {
                Device_06 = inDevice;
                return true;
            }
            else if (Device_07 == null)
            {
                Device_07 = inDevice;
                return true;
            }
            else if (Device_08 == null)
            {
                Device_08 = inDevice;
                return true;
            }
            else if (Device_09 == null)
            {
                Device_09 = inDevice;
                return true;
            }

            // False means all ten device slots already hold a value and nothing was stored.
            return false;
        }
	}
}
