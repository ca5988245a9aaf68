using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using GalriVo.Base.Net.Mails;
using GalriVo.Base.Parameters;
using GalriVo.Base.Videos;
using Xunit;

namespace GalriVo.Tests
{
    public class BaseServicesTests
    {
        [Fact]
        public void ExpressionEvaluatorFollowsPrecedenceAndParameters()
        {
            var helper = new DefaultExpressionEvaluatorHelper();

            Assert.True(helper.Evaluate("1 + 2 * 3 - 4 / 2", null, out double value));
            Assert.Equal(5.0, value);
            Assert.True(helper.Evaluate("2 ^ 3 ^ 2", null, out value));
            Assert.Equal(512.0, value);
            Assert.True(helper.Evaluate("-(1 + 2) * width", new Dictionary<string, object> { { "width", 4 } }, out value));
            Assert.Equal(-12.0, value);
            Assert.True(helper.Evaluate("max(3, 7, 5) + abs(-1)", null, out value));
            Assert.Equal(8.0, value);
            Assert.True(helper.Evaluate("width >= 4 && !(1 <> 1) ? \"big\" : \"small\"", new Dictionary<string, object> { { "width", 4 } }, out string text));
            Assert.Equal("big", text);
        }

        [Fact]
        public void ExpressionEvaluatorRefusesBadSyntax()
        {
            var helper = new DefaultExpressionEvaluatorHelper();

            Assert.False(helper.Evaluate("1 +", null, out double value));
            Assert.False(helper.Evaluate("(1 + 2", null, out value));
            Assert.False(helper.Evaluate("1 2", null, out value));
            Assert.Equal(0.0, value);
        }

        [Fact]
        public void MimeTypeMapFindsKnownExtensionsOnly()
        {
            Assert.Equal("application/pdf", MimeTypeMap.GetMimeType(".pdf"));
            Assert.Equal("image/jpeg", MimeTypeMap.GetMimeType(".JPG"));
            Assert.Equal("model/stl", MimeTypeMap.GetMimeType("stl"));
            Assert.Null(MimeTypeMap.GetMimeType(".unknownext"));
            Assert.Null(MimeTypeMap.GetMimeType(string.Empty));
        }

        [Fact]
        public void BaseResourcesAreFoundForEachLanguage()
        {
            var previous = GalriVo.Base.Properties.Resources.Culture;
            try
            {
                foreach (var language in new[] { "fr", "en", "de" })
                {
                    GalriVo.Base.Properties.Resources.Culture = new CultureInfo(language);
                    Assert.False(string.IsNullOrEmpty(GalriVo.Base.Properties.Resources.LicenseService_Title));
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
                stream.Seek(0, SeekOrigin.Begin);
                Assert.Equal(90, Mp4RotationHelper.GetRotationDegrees(stream, true));
            }

            using (var stream = new MemoryStream(Box("ftyp", new byte[8])))
            {
                Assert.Throws<InvalidDataException>(() => Mp4SizeHelper.GetVideoSize(stream, true));
            }
        }

        private static byte[] Track(string inHandler, int inWidth, int inHeight, int[] inRotation)
        {
            // tkhd version 0: version/flags, 5 timing words, 8 reserved, layer, group, volume,
            // reserved, matrix (a, b, u, c, d, v, x, y, w), width, height.
            var tkhd = new List<byte>();
            tkhd.AddRange(new byte[4 + 20 + 8 + 8]);
            int[] matrix = { inRotation[0] << 16, inRotation[1] << 16, 0, inRotation[2] << 16, inRotation[3] << 16, 0, 0, 0, 1 << 30 };
            foreach (int m in matrix)
                tkhd.AddRange(BigEndian(m));
            tkhd.AddRange(BigEndian(inWidth << 16));
            tkhd.AddRange(BigEndian(inHeight << 16));
            byte[] hdlr = Concat(new byte[8], Encoding.ASCII.GetBytes(inHandler), new byte[12]);
            return Box("trak", Concat(Box("tkhd", tkhd.ToArray()), Box("mdia", Box("hdlr", hdlr))));
        }

        private static byte[] Box(string inType, byte[] inPayload)
        {
            return Concat(BigEndian(inPayload.Length + 8), Encoding.ASCII.GetBytes(inType), inPayload);
        }

        private static byte[] BigEndian(int inValue)
        {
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
