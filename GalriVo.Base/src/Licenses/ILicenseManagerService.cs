using GalriVo.Core.Services;
using GalriVo.Base.Data;
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Licenses
{
    /// <summary>
    /// Represents a license manager service.
    /// </summary>
    /// <seealso cref="IService" />
    /// <inheritdoc cref="IService" />
    public interface ILicenseManagerService : IService
    {
        /// <summary>
        /// Generates the crypto keys.
        /// </summary>
        /// <param name="inPassPhrase">The pass phrase.</param>
        /// <returns>The two crypto keys.</returns>
        ICryptoKeyPairData GeneratePrivateAndPublicKey(string inPassPhrase);

        /// <summary>
        /// Generates a license file.
        /// </summary>
        /// <param name="inMemberData">The license member data.</param>
        /// <param name="inLicenseData">The license data.</param>
        /// <param name="inEncryptedPrivateKey">The encrypted private key.</param>
        /// <param name="inPassPhrase">The pass phrase.</param>
        /// <returns>The license file XML content.</returns>
        string GenerateLicenseFile(IMemberData inMemberData, ILicenseData inLicenseData, string inEncryptedPrivateKey, string inPassPhrase);
    }
}
