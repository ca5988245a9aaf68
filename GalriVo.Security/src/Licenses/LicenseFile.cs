using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using GalriVo.Base.Data;
using GalriVo.Base.Licenses;

namespace GalriVo.Security.Licenses
{
    /// <summary>
    /// The XML form of a licence file and its signature.
    /// <code>
    /// &lt;License&gt;
    ///   &lt;Identifier/&gt; &lt;Product/&gt; &lt;DeviceId/&gt; &lt;LicenseType/&gt; &lt;Quantity/&gt; &lt;Expiration/&gt; &lt;LicensedTo/&gt;
    ///   &lt;Features&gt;&lt;Feature Key="" Value=""/&gt;...&lt;/Features&gt;
    ///   &lt;Signature&gt;base64&lt;/Signature&gt;
    /// &lt;/License&gt;
    /// </code>
    /// The signature is an ECDSA P-256 / SHA-256 signature of the signed text: one line
    /// "Name=value" per field in the order above (a missing field gives an empty value), then one
    /// line "Feature=key=value" per feature in file order, all in UTF-8.
    /// </summary>
    internal static class LicenseFile
    {
        #region Constants
        internal const string RootName = "License";
        internal const string FeaturesName = "Features";
        internal const string FeatureName = "Feature";
        internal const string KeyName = "Key";
        internal const string ValueName = "Value";
        internal const string SignatureName = "Signature";
        internal const string LicensedToName = "LicensedTo";

        /// <summary>
        /// The signed fields, in the order they are signed.
        /// </summary>
        internal static readonly string[] SignedFields = new string[] { nameof(LicenseData.Identifier), nameof(LicenseData.Product), nameof(LicenseData.DeviceId), nameof(LicenseData.LicenseType), nameof(LicenseData.Quantity), nameof(LicenseData.Expiration), LicensedToName };
        #endregion

        #region Entry class
        /// <summary>
        /// A licence read from its file: its data, its text as imported and what its signature covers.
        /// </summary>
        internal sealed class Entry
        {
            public LicenseData Data;
            public string Text;
            public string SignedText;
            public byte[] Signature;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Builds the signed text of a licence element.
        /// </summary>
        internal static string GetSignedText(XElement inLicense)
        {
            var builder = new StringBuilder();
            foreach (string field in SignedFields)
            {
                XElement element = inLicense.Element(field);
                builder.Append(field).Append('=').Append(element != null ? element.Value : string.Empty).Append('\n');
            }
            XElement features = inLicense.Element(FeaturesName);
            if (features != null)
            {
                foreach (XElement feature in features.Elements(FeatureName))
                {
                    builder.Append(FeatureName).Append('=').Append((string)feature.Attribute(KeyName)).Append('=').Append((string)feature.Attribute(ValueName)).Append('\n');
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Builds the licence element of a licence data, without signature.
        /// </summary>
        internal static XElement ToElement(ILicenseData inLicenseData, string inLicensedTo)
        {
            var license = new XElement(RootName,
                new XElement(nameof(LicenseData.Identifier), inLicenseData.Identifier.ToString("D")),
                new XElement(nameof(LicenseData.Product), inLicenseData.Product ?? string.Empty),
                new XElement(nameof(LicenseData.DeviceId), inLicenseData.DeviceId ?? string.Empty),
                new XElement(nameof(LicenseData.LicenseType), inLicenseData.LicenseType.ToString()),
                new XElement(nameof(LicenseData.Quantity), inLicenseData.Quantity.ToString(CultureInfo.InvariantCulture)),
                new XElement(nameof(LicenseData.Expiration), inLicenseData.Expiration.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture)),
                new XElement(LicensedToName, inLicensedTo ?? string.Empty));
            if (inLicenseData.Features != null)
            {
                license.Add(new XElement(FeaturesName, inLicenseData.Features.Select(f => new XElement(FeatureName, new XAttribute(KeyName, f.Key), new XAttribute(ValueName, f.Value ?? string.Empty)))));
            }
            return license;
        }

        /// <summary>
        /// Reads a licence file. Returns false when the text is no licence file; a licence without
        /// signature is read with a null signature.
        /// </summary>
        internal static bool TryRead(string inText, out Entry outEntry)
        {
            outEntry = null;
            if (string.IsNullOrWhiteSpace(inText))
                return false;
            try
            {
                XElement license = XDocument.Parse(inText).Root;
                if (license == null || license.Name.LocalName != RootName)
                    return false;

                var data = new LicenseData
                {
                    Identifier = Guid.Parse(license.Element(nameof(LicenseData.Identifier)).Value),
                    Product = GetValue(license, nameof(LicenseData.Product)),
                    DeviceId = GetValue(license, nameof(LicenseData.DeviceId)),
                    LicenseType = (LicenseType)Enum.Parse(typeof(LicenseType), license.Element(nameof(LicenseData.LicenseType)).Value),
                    Quantity = int.Parse(license.Element(nameof(LicenseData.Quantity)).Value, CultureInfo.InvariantCulture),
                    Expiration = DateTime.Parse(license.Element(nameof(LicenseData.Expiration)).Value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                };
                XElement features = license.Element(FeaturesName);
                if (features != null)
                {
                    var dictionary = new Dictionary<string, string>();
                    foreach (XElement feature in features.Elements(FeatureName))
                        dictionary.Add((string)feature.Attribute(KeyName), (string)feature.Attribute(ValueName));
                    data.Features = dictionary;
                }

                XElement signature = license.Element(SignatureName);
                outEntry = new Entry
                {
                    Data = data,
                    Text = inText,
                    SignedText = GetSignedText(license),
                    Signature = string.IsNullOrWhiteSpace(signature?.Value) ? null : Convert.FromBase64String(signature.Value.Trim()),
                };
                return true;
            }
            catch (Exception exception) when (exception is XmlException || exception is FormatException || exception is ArgumentException || exception is NullReferenceException || exception is OverflowException)
            {
                return false;
            }
        }

        /// <summary>
        /// Verifies the signature of a licence with an ECDSA public key given in base64
        /// SubjectPublicKeyInfo form. A licence without signature or a key that can not be read
        /// never verifies.
        /// </summary>
        internal static bool Verify(Entry inEntry, string inPublicKey)
        {
            if (inEntry?.Signature == null || string.IsNullOrEmpty(inPublicKey))
                return false;
            try
            {
                using (ECDsa ecdsa = ECDsa.Create())
                {
                    ecdsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(inPublicKey), out _);
                    byte[] data = Encoding.UTF8.GetBytes(inEntry.SignedText);
                    // Both signature encodings are read: r|s (IEEE P1363) and DER.
                    DSASignatureFormat format = inEntry.Signature.Length == 2 * ((ecdsa.KeySize + 7) / 8) ? DSASignatureFormat.IeeeP1363FixedFieldConcatenation : DSASignatureFormat.Rfc3279DerSequence;
                    return ecdsa.VerifyData(data, inEntry.Signature, HashAlgorithmName.SHA256, format);
                }
            }
            catch (Exception exception) when (exception is CryptographicException || exception is FormatException)
            {
                return false;
            }
        }

        private static string GetValue(XElement inLicense, string inName)
        {
            string value = inLicense.Element(inName)?.Value;
            return string.IsNullOrEmpty(value) ? null : value;
        }
        #endregion
    }
}
