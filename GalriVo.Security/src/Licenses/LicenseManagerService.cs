/*
 * Creates ECDSA key pairs and signs licence files with them. GeneratePrivateAndPublicKey makes a
 * fresh P-256 pair and returns both halves as base64 text, with the private half encrypted under a
 * pass phrase. GenerateLicenseFile takes that encrypted private key and the same pass phrase,
 * builds the licence element through LicenseFile.ToElement, signs the UTF-8 bytes of
 * LicenseFile.GetSignedText and appends the base64 signature. The class declares no fields, so the
 * key pair text is the only link between the two calls.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using GalriVo.Base.Data;
using GalriVo.Base.Editables;
using GalriVo.Base.Licenses;
using GalriVo.Base.Services;

namespace GalriVo.Security.Licenses
{
    /// <summary>
    /// Licence manager service: makes ECDSA P-256 key pairs (the public key in base64
    /// SubjectPublicKeyInfo form, the private key as base64 PKCS#8 encrypted with a pass phrase)
    /// and writes signed licence files in the XML form that <see cref="LicenseService"/> reads.
    /// </summary>
    public sealed class LicenseManagerService : Service, ILicenseManagerService, IEquatable<LicenseManagerService>
    {
        #region Constants

        /// <summary>
        /// Encryption of the private key: AES-256-CBC with a key derived by PBKDF2 (SHA-256).
        /// </summary>
        private static readonly PbeParameters PrivateKeyEncryption = new PbeParameters(PbeEncryptionAlgorithm.Aes256Cbc, HashAlgorithmName.SHA256, 100000);

        #endregion

        #region Constructors

        public LicenseManagerService()
            : base()
        {
        }

        public LicenseManagerService(LicenseManagerService inLicenseManagerService)
            : this(inLicenseManagerService, null)
        {
        }

        public LicenseManagerService(LicenseManagerService inLicenseManagerService, CopyingInfos inInfos)
            : base(inLicenseManagerService, inInfos)
        {
        }

        #endregion

        #region ILicenseManagerService Members

        public ICryptoKeyPairData GeneratePrivateAndPublicKey(string inPassPhrase)
        {
            // A null and an empty pass phrase both end here with the same exception.
            if (string.IsNullOrEmpty(inPassPhrase))
                throw new ArgumentNullException(nameof(inPassPhrase));

            // Creating with a named curve generates a new key pair; both halves are exported
            // before the using block disposes it.
            using (ECDsa ecdsa = ECDsa.Create(ECCurve.NamedCurves.nistP256))
            {
                return new CryptoKeyPairData
                {
                    PublicKey = Convert.ToBase64String(ecdsa.ExportSubjectPublicKeyInfo()),
                    EncryptedPrivateKey = Convert.ToBase64String(ecdsa.ExportEncryptedPkcs8PrivateKey(inPassPhrase, PrivateKeyEncryption)),
                };
            }
        }

        /// <summary>
        /// The member's e-mail (or user name) is written as the licence owner. A wrong pass phrase
        /// throws a <see cref="CryptographicException"/>.
        /// </summary>
        public string GenerateLicenseFile(IMemberData inMemberData, ILicenseData inLicenseData, string inEncryptedPrivateKey, string inPassPhrase)
        {
            if (inLicenseData == null)
                throw new ArgumentNullException(nameof(inLicenseData));
            if (string.IsNullOrEmpty(inEncryptedPrivateKey))
                throw new ArgumentNullException(nameof(inEncryptedPrivateKey));

            // A null member gives a null owner, which ToElement writes as an empty element; with
            // Email "" and UserName "abc" the owner is "abc".
            string licensedTo = inMemberData == null ? null : (string.IsNullOrEmpty(inMemberData.Email) ? inMemberData.UserName : inMemberData.Email);
            XElement license = LicenseFile.ToElement(inLicenseData, licensedTo);

            // No curve is given here because importing the PKCS#8 key replaces the key and its
            // curve.
            using (ECDsa ecdsa = ECDsa.Create())
            {
                // Convert.FromBase64String throws FormatException when the stored key text is not
                // base64.
                ecdsa.ImportEncryptedPkcs8PrivateKey(inPassPhrase, Convert.FromBase64String(inEncryptedPrivateKey), out _);
                // The signed text is taken before the Signature element exists; GetSignedText
                // reads only the signed fields and Features, so adding the signature afterwards
                // leaves the signed text unchanged for LicenseFile.TryRead and Verify. This
                // SignData overload returns the r|s (IEEE P1363) encoding, one of the two that
                // Verify accepts.
                byte[] signature = ecdsa.SignData(Encoding.UTF8.GetBytes(LicenseFile.GetSignedText(license)), HashAlgorithmName.SHA256);
                license.Add(new XElement(LicenseFile.SignatureName, Convert.ToBase64String(signature)));
            }

            // XElement.ToString gives indented XML without an XML declaration.
            return license.ToString();
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return GalriVo.Base.Properties.Resources.LicenseManagerService_Title;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as LicenseManagerService);
        }

        public override int GetHashCode()
        {
            // The hash is taken from object identity, not from contents.
            return RuntimeHelpers.GetHashCode(this);
        }

        public bool Equals(LicenseManagerService other)
        {
            if (other == null)
                return false;
            return base.Equals(other);
        }

        public override object Clone()
        {
            return new LicenseManagerService(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new LicenseManagerService(this, inInfos);
        }

        /// <summary>
        /// Keys live only inside the using blocks of the two methods, so no key is held here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Nothing to release
        }

        #endregion
    }
}
