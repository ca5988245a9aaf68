/*
 * Tests the base services: a file cache keyed by source file and two tolerances, the expression
 * evaluator and parser, a licence service that grants nothing, licence-dependent reader lookup and
 * extension lists, text parameter validation, resource lookup, the MIME map and MP4 header
 * parsing. Each test builds its own objects. Tests that touch shared state, such as the temp
 * folder or the static resource culture, undo it in a finally block. The MP4 test feeds in bytes
 * built by the helpers at the end, which write each box as a 4-byte big-endian size (header
 * included), a 4-letter type and a payload.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GalriVo.Base.Context;
using GalriVo.Base.RW;
using GalriVo.Base.Storages;
using System;
using GalriVo.Base.Licenses;
using GalriVo.Base.Net.Mails;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.RW.Readers;
using GalriVo.Base.Types;
using GalriVo.Core.Types;
using GalriVo.Base.Videos;
using Xunit;

namespace GalriVo.Tests
{
    public class BaseServicesTests
    {
        [Fact]
        public async Task CacheFileServiceServesACacheOnlyWhileSourceAndTolerancesMatch()
        {
            // A fresh GUID folder keeps repeated or parallel runs from sharing cache files.
            string directory = Path.Combine(Path.GetTempPath(), "galrivo-cache-" + Guid.NewGuid().ToString("N"));
            string cacheDirectory = Path.Combine(directory, "cache");
            Directory.CreateDirectory(cacheDirectory);
            try
            {
                string source = Path.Combine(directory, "part.stl");
                // The 3-byte content is the source state the cache entry is bound to; it is
                // rewritten to 4 bytes further down.
                File.WriteAllBytes(source, new byte[] { 1, 2, 3 });
                var file = new LocalDiskStorageFile(LocalDiskStorageConnector.Identifier, source);
                byte[] converted = { 9, 8, 7, 6 };

                // The directory provider is set before Run, and Run must succeed before anything
                // is saved.
                var service = new CacheFileService { GetCacheDirectory = () => cacheDirectory };
                Assert.True(service.Run());
                // The two tolerances are stored with the entry and must match on every later
                // lookup.
                await service.SaveCacheFileAsync(file, 0.01, 0.1, new MemoryStream(converted), ".RctAsm", CancellationToken.None);

                Assert.True(service.TryOpenCacheFile(file, 0.01, 0.1, out Stream stream));
                using (stream)
                using (var copy = new MemoryStream())
                {
                    stream.CopyTo(copy);
                    Assert.Equal(converted, copy.ToArray());
                }
                // Changing only the first tolerance, from 0.01 to 0.02, is enough to miss the
                // cache.
                Assert.False(service.TryOpenCacheFile(file, 0.02, 0.1, out stream));

                // A new service finds the cache again in the folder.
                var restarted = new CacheFileService { GetCacheDirectory = () => cacheDirectory };
                Assert.True(restarted.Run());
                Assert.True(restarted.TryOpenCacheFile(file, 0.01, 0.1, out stream));
                stream.Dispose();

                // Once the source changes, the cache is refused and its files are removed.
                File.WriteAllBytes(source, new byte[] { 1, 2, 3, 4 });
                // The changed source makes the lookup fail and also empties the cache folder.
                Assert.False(restarted.TryOpenCacheFile(file, 0.01, 0.1, out stream));
                Assert.Empty(Directory.GetFiles(cacheDirectory));
            }
            finally
            {
                // The recursive delete runs even when an assertion fails.
                Directory.Delete(directory, true);
            }
        }

        [Fact]
        public void ExpressionEvaluatorFollowsPrecedenceAndParameters()
        {
            var helper = new DefaultExpressionEvaluatorHelper();

            // Traced: 2 * 3 = 6 and 4 / 2 = 2 come first, then 1 + 6 - 2 = 5.
            Assert.True(helper.Evaluate("1 + 2 * 3 - 4 / 2", null, out double value));
            Assert.Equal(5.0, value);
            // Power groups from the right: 3 ^ 2 = 9, then 2 ^ 9 = 512; grouping from the left
            // would give 64.
            Assert.True(helper.Evaluate("2 ^ 3 ^ 2", null, out value));
            Assert.Equal(512.0, value);
            // The minus applies to the bracketed 3, and the int parameter 4 is read as a number:
            // -3 * 4 = -12.
            Assert.True(helper.Evaluate("-(1 + 2) * width", new Dictionary<string, object> { { "width", 4 } }, out value));
            Assert.Equal(-12.0, value);
            // max(3, 7, 5) is 7 and abs(-1) is 1, giving 8.
            Assert.True(helper.Evaluate("max(3, 7, 5) + abs(-1)", null, out value));
            Assert.Equal(8.0, value);
            // 4 >= 4 is true and 1 <> 1 is false, so its negation is true; the conditional
            // therefore picks the string "big", read through the string overload.
            Assert.True(helper.Evaluate("width >= 4 && !(1 <> 1) ? \"big\" : \"small\"", new Dictionary<string, object> { { "width", 4 } }, out string text));
            Assert.Equal("big", text);
        }

        [Fact]
        public void ExpressionEvaluatorRefusesBadSyntax()
        {
            var helper = new DefaultExpressionEvaluatorHelper();

            // Three kinds of bad syntax: a trailing operator, an unclosed bracket, and two
            // operands with no operator between them.
            Assert.False(helper.Evaluate("1 +", null, out double value));
            Assert.False(helper.Evaluate("(1 + 2", null, out value));
            Assert.False(helper.Evaluate("1 2", null, out value));
            // A failed evaluation leaves the output at 0.
            Assert.Equal(0.0, value);
        }

        [Fact]
        public void FakeLicenseServiceGrantsNothing()
        {
            var service = new FakeLicenseService();

            Assert.False(service.HasValidLicense);
            Assert.False(service.HasFreeLicense);
            Assert.Empty(service.Licenses);
            Assert.False(service.Check());
            Assert.False(service.Check("device"));
            Assert.False(service.Check("product", "device", "System"));
            Assert.False(service.Check(new[] { LicenseType.Free }, new LicenseType[0]));
            Assert.Equal(ImportReturn.Error, service.ImportFromString("<License />"));
            // The argument values are arbitrary; any download attempt yields Error.
            Assert.Equal(ImportReturn.Error, service.DownloadAndImport("a@b.c", "0042", "device", "product", "soft"));
            Assert.False(service.DeleteLicense(Guid.NewGuid()));
        }

        [Fact]
        public void ReaderFactoryRefusesReadersWithoutLicence()
        {
            // The MP4 reader is known, but the default licence service grants no feature, so the
            // search by extension finds no usable reader.
            var factory = new Mp4OnlyReaderFactory();

            // Lookup by type ignores licensing; only the search by extension filters out
            // unlicensed readers.
            Assert.NotNull(factory.GetFileReader(typeof(Mp4FileReader)));
            Assert.Null(factory.SearchFileReaderByFileExtension(".mp4"));
        }

        [Fact]
        public void OnlyTheFixedExtensionsAreOfferedWithoutLicence()
        {
            // No reader is licensed, so only the fixed entries remain; a keep list wins over the
            // skip list, and ".mp4" (listed under three types) comes once.
            var context = ApplicationContext.Current;

            // The first argument is the skip list and the second is the keep list. Image is in
            // both, and keeping wins, so the four image extensions come back.
            Assert.Equal(new[] { ".png", ".jpg", ".jpeg", ".bmp" },
                context.GetAvailableFileExts(new[] { FileExtType.Image }, new[] { FileExtType.Image }));
            // With no skip list, both video types map to ".mp4", which is returned once.
            Assert.Equal(new[] { ".mp4" },
                context.GetAvailableFileExts(null, new[] { FileExtType.VideoManual, FileExtType.VideoTutorial }));

            // Skipping Image and Music with an empty keep list drops ".png" and ".wav" but keeps
            // the rest, including ".lic" and a single ".mp4".
            string[] skipped = context.GetAvailableFileExts(new[] { FileExtType.Image, FileExtType.Music }, new FileExtType[0]);
            Assert.Contains(".lic", skipped);
            Assert.Single(skipped, ".mp4");
            Assert.DoesNotContain(".png", skipped);
            Assert.DoesNotContain(".wav", skipped);
        }

        [Fact]
        public void TextKindsValidateWithTheirPatterns()
        {
            Assert.True(new EmailParameterType().Validate("someone@example.org", out var results));
            Assert.False(new EmailParameterType().Validate("someone.example.org", out results));
            // The failed e-mail check reports exactly one result.
            Assert.Single(results);
            Assert.True(new IpAddressParameterType().Validate("192.168.0.254", out results));
            // 256 is outside the 0 to 255 range of an octet.
            Assert.False(new IpAddressParameterType().Validate("192.168.0.256", out results));
            Assert.True(new WebsiteParameterType().Validate("https://example.org/a?b=c", out results));
            // Text with a space and no scheme is refused.
            Assert.False(new WebsiteParameterType().Validate("example org", out results));
        }

        [Fact]
        public void ExpressionReportsWhatItCannotEvaluate()
        {
            var unknown = new GalriVo.Base.Expressions.Expression("missing * 2");
            // Errors stay empty until Eval runs, so problems are only collected during evaluation.
            Assert.Empty(unknown.Errors);
            // An unknown name makes Eval return null and records one error.
            Assert.Null(unknown.Eval());
            Assert.Single(unknown.Errors);

            // sqrt called with two arguments fails and reports at least one error.
            var badCall = new GalriVo.Base.Expressions.Expression("sqrt(4, 9)");
            Assert.Null(badCall.Eval());
            Assert.NotEmpty(badCall.Errors);

            // On success, Eval returns the number itself: sqrt(9) gives 3.0.
            Assert.Equal(3.0, new GalriVo.Base.Expressions.Expression("sqrt(9)").Eval());
        }

        [Fact]
        public void LocalisableDescriptionReadsItsTextsFromTheResources()
        {
            var description = new LocalisableDescription
            {
                ResourceType = typeof(GalriVo.Base.Properties.Resources),
                Name = nameof(GalriVo.Base.Properties.Resources.LicenseService_Title),
            };

            Assert.Equal(GalriVo.Base.Properties.Resources.LicenseService_Title, description.GetName());
            // No short name: the name stands in for it.
            Assert.Equal(description.GetName(), description.GetShortName());
            // No Prompt has been set, so GetPrompt returns null.
            Assert.Null(description.GetPrompt());

            description.Prompt = "NoSuchResource";
            // A Prompt naming a missing resource throws instead of returning null.
            Assert.Throws<InvalidOperationException>(() => description.GetPrompt());
        }

        [Fact]
        public void MimeTypeMapFindsKnownExtensionsOnly()
        {
            // The lookup ignores case, and the leading dot is optional.
            Assert.Equal("application/pdf", MimeTypeMap.GetMimeType(".pdf"));
            Assert.Equal("image/jpeg", MimeTypeMap.GetMimeType(".JPG"));
            Assert.Equal("model/stl", MimeTypeMap.GetMimeType("stl"));
            // Both an unknown extension and an empty string give null.
            Assert.Null(MimeTypeMap.GetMimeType(".unknownext"));
            Assert.Null(MimeTypeMap.GetMimeType(string.Empty));
        }

        [Fact]
        public void BaseResourcesAreFoundForEachLanguage()
        {
            // Culture is static, so it is saved here and restored in finally so other tests see
            // the culture they had.
            var previous = GalriVo.Base.Properties.Resources.Culture;
            try
            {
                foreach (var language in new[] { "fr", "en", "de" })
                {
                    GalriVo.Base.Properties.Resources.Culture = new CultureInfo(language);
                    Assert.False(string.IsNullOrEmpty(GalriVo.Base.Properties.Resources.LicenseService_Title));
                    // Each translation must keep the "{0}" placeholder that gets filled in later.
                    Assert.Contains("{0}", GalriVo.Base.Properties.Resources.Command_Quit_ConfirmExit_F1);
                }
            }
            finally
            {
                GalriVo.Base.Properties.Resources.Culture = previous;
            }
        }

        [Fact]
        public void Mp4HelpersReadSizeAndRotationOfTheVideoTrack()
        {
            // A sound track first, then a 1920x1080 video track turned by 90 degrees.
            byte[] file = Concat(Box("ftyp", Encoding.ASCII.GetBytes("isom\0\0\0\0")),
                Box("moov", Concat(Track("soun", 0, 0, new[] { 1, 0, 0, 1 }), Track("vide", 1920, 1080, new[] { 0, 1, -1, 0 }))));

            using (var stream = new MemoryStream(file))
            {
                var size = Mp4SizeHelper.GetVideoSize(stream, true);
                Assert.Equal(1920, size.Item1);
                Assert.Equal(1080, size.Item2);
                // The size helper moved the stream, so it is rewound before the rotation read.
                stream.Seek(0, SeekOrigin.Begin);
                // The matrix values a = 0, b = 1, c = -1, d = 0 are read as a 90 degree turn.
                Assert.Equal(90, Mp4RotationHelper.GetRotationDegrees(stream, true));
            }

            // A file with only an ftyp box and no moov box is rejected with InvalidDataException.
            using (var stream = new MemoryStream(Box("ftyp", new byte[8])))
            {
                Assert.Throws<InvalidDataException>(() => Mp4SizeHelper.GetVideoSize(stream, true));
            }
        }

        /// <summary>
        /// Knows the MP4 reader only, instead of scanning the host's assemblies (the host sets the
        /// assembly helper that the scan needs).
        /// </summary>
        private sealed class Mp4OnlyReaderFactory : FileReaderFactory
        {
            /// <summary>
            /// Returns a set containing only the MP4 reader type.
            /// </summary>
            protected override HashSet<Type> FindAllType()
            {
                return new HashSet<Type> { typeof(Mp4FileReader) };
            }
        }

        private static byte[] Track(string inHandler, int inWidth, int inHeight, int[] inRotation)
        {
            // tkhd version 0: version/flags, 5 timing words, 8 reserved, layer, group, volume,
            // reserved, matrix (a, b, u, c, d, v, x, y, w), width, height.
            var tkhd = new List<byte>();
            // 40 zero bytes: 4 for version and flags, 20 for the five timing words, 8 reserved,
            // then 8 for layer, group, volume and reserved.
            tkhd.AddRange(new byte[4 + 20 + 8 + 8]);
            // a, b, c and d are 16.16 fixed point through << 16, so 1 becomes 65536; w is 2.30
            // fixed point, so 1 << 30 stands for 1.0; u, v, x and y are 0.
            int[] matrix = { inRotation[0] << 16, inRotation[1] << 16, 0, inRotation[2] << 16, inRotation[3] << 16, 0, 0, 0, 1 << 30 };
            foreach (int m in matrix)
                tkhd.AddRange(BigEndian(m));
            // Width and height are also 16.16: 1920 << 16 holds 1920.
            tkhd.AddRange(BigEndian(inWidth << 16));
            tkhd.AddRange(BigEndian(inHeight << 16));
            // The hdlr payload is 8 leading bytes (version, flags and a pre-defined word), the
            // 4-letter handler type, then 12 reserved bytes.
            byte[] hdlr = Concat(new byte[8], Encoding.ASCII.GetBytes(inHandler), new byte[12]);
            // The handler sits inside mdia, next to tkhd within trak, which is where the helpers
            // look for the track kind.
            return Box("trak", Concat(Box("tkhd", tkhd.ToArray()), Box("mdia", Box("hdlr", hdlr))));
        }

        private static byte[] Box(string inType, byte[] inPayload)
        {
            // The size counts the 8 header bytes, so a 40-byte payload gets size 48.
            return Concat(BigEndian(inPayload.Length + 8), Encoding.ASCII.GetBytes(inType), inPayload);
        }

        private static byte[] BigEndian(int inValue)
        {
            // Most significant byte first; each cast keeps the low 8 bits, so 48 becomes 00 00 00
            // 30.
            return new[] { (byte)(inValue >> 24), (byte)(inValue >> 16), (byte)(inValue >> 8), (byte)inValue };
        }

        private static byte[] Concat(params byte[][] inParts)
        {
            var result = new List<byte>();
            foreach (var part in inParts)
                result.AddRange(part);
            return result.ToArray();
        }
    }
}
