/*
 * Checks that the licence service refuses what it cannot verify: no licence at all, an unsigned
 * licence, a signature not made for its content, text that is no licence, and a file that does not
 * exist. Each test builds its own service with the product's public key, imports through
 * ImportFromStringAsync or ImportFromFile, and then asks Check. The reasons for a refusal are read
 * from the pending notifications of the shared application context, not from the service.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalriVo.Base.Context;
using GalriVo.Base.Types;
using GalriVo.Security.Licenses;
using Xunit;

namespace GalriVo.Tests
{
    /// <summary>
    /// The licence service as the server builds it (Program.cs: the product's public key), driven
    /// the way the ConnectedStorage licence RPCs drive it: ImportLicense imports the text,
    /// HaveValidLicense asks Check() and lists the reasons posted as notifications.
    /// </summary>
    public class SecurityTests
    {
        /// <summary>
        /// The key the service verifies licence signatures against. ProgramContext gives the same
        /// constant to the service it registers for the server.
        /// </summary>
        internal const string ProductPublicKey = "MFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAEVJwUS+Ipq00fiCjwH9c9xrzKFL1/YhHyGePtajd+xJT/PMexRjBuSn/cEN4mk9l41DzSbbgnkfFAKfJV9BLBPQ==";

        private const string ProductName = "GalriVo'Server";

        /// <summary>
        /// Builds a well-formed licence for ProductName in which only the signature element varies,
        /// so the tests differ in their signature alone.
        /// </summary>
        private static string LicenceText(string inSignatureElement)
        {
            return "<License>" +
                "<Identifier>5c0d7f8e-2a41-4b7e-9d3c-6f1e0a2b4c68</Identifier>" +
                "<Product>" + ProductName + "</Product>" +
                "<DeviceId></DeviceId>" +
                "<LicenseType>Full</LicenseType>" +
                "<Quantity>1</Quantity>" +
                "<Expiration>2099-12-31T00:00:00.0000000Z</Expiration>" +
                "<LicensedTo>someone@example.com</LicensedTo>" +
                inSignatureElement +
                "</License>";
        }

        /// <summary>
        /// The errors HaveValidLicense returns (ConnectedStorageService.GetErrorMessage).
        /// </summary>
        private static string[] Errors()
        {
            // Only the validation-error and no-licence notifications count. Each one's text joins
            // several reasons with " ; ", and the text is split so that an assertion can look for
            // a single reason.
            return ApplicationContext.Current.NotificationsService.PendingNotifications
                .Where(n => n.Identifier == LicenseService.ValidationErrorNotificationId || n.Identifier == LicenseService.NoLicenseNotificationId)
                .SelectMany(n => n.ToString().Split(" ; ", StringSplitOptions.None))
                .ToArray();
        }

        [Fact]
        public void NoLicence_CheckIsFalse_AndTheErrorsSaySo()
        {
            var service = new LicenseService(ProductPublicKey);

            Assert.False(service.Check());
            Assert.False(service.HasValidLicense);
            Assert.Empty(service.Licenses);
            Assert.Contains(Errors(), e => e.Contains("No license") && e.Contains(ProductName));
        }

        [Fact]
        public async Task UnsignedLicence_IsRefused_AndCheckStaysFalse()
        {
            var service = new LicenseService(ProductPublicKey);

            // An empty signature element leaves the licence with no Signature element at all.
            ImportReturn result = await service.ImportFromStringAsync(LicenceText(string.Empty), CancellationToken.None);

            Assert.Equal(ImportReturn.Error, result);
            Assert.Empty(service.Licenses);
            Assert.False(service.Check());
            Assert.Contains(Errors(), e => e.Contains("not signed"));
        }

        [Fact]
        public async Task TamperedLicence_IsRefused_AndCheckStaysFalse()
        {
            var service = new LicenseService(ProductPublicKey);
            // A signature of the right size and form that was not made for this content.
            string signature = Convert.ToBase64String(Enumerable.Range(1, 64).Select(i => (byte)(i * 7)).ToArray());

            // The signature is 64 bytes of i×7 for i from 1 to 64, cast to byte, so values wrap
            // after 252 (i = 37 gives 259, stored as 3). It has the expected length but no
            // relation to the content.
            ImportReturn result = await service.ImportFromStringAsync(LicenceText("<Signature>" + signature + "</Signature>"), CancellationToken.None);

            Assert.Equal(ImportReturn.Error, result);
            Assert.Empty(service.Licenses);
            Assert.False(service.Check(ProductName, null, null));
            Assert.Contains(Errors(), e => e.Contains("signature does not verify"));
        }

        [Fact]
        public async Task TextThatIsNoLicence_IsRefused()
        {
            var service = new LicenseService(ProductPublicKey);

            // A License element holding only a Product is refused as a whole.
            Assert.Equal(ImportReturn.Error, await service.ImportFromStringAsync("<License><Product>x</Product></License>", CancellationToken.None));
            Assert.Contains(Errors(), e => e.Contains("not a valid license file"));
            // A random name in the temp folder gives FileDoesNotExist, a different result from the
            // Error given for unreadable text.
            Assert.Equal(ImportReturn.FileDoesNotExist, service.ImportFromFile(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".lic")));
            Assert.False(service.Check());
        }
    }
}
