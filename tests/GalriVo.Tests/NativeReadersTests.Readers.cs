using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using GalriVo.Base.Context;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Geometry.Assemblies;
using GalriVo.RW.CoreTech;
using GalriVo.RW.SketchUp;
using Xunit;

namespace GalriVo.Tests
{
    /// <summary>
    /// Reads through the readers as the program registers them (their Stores.Add), each reaching its stand-in.
    /// </summary>
    public partial class NativeReadersTests
    {
        /// <summary>
        /// Reads a file holding inContent through the reader of inExtension; fails rather than blocks when the
        /// read does not come back.
        /// </summary>
        private static IFile Read(string inExtension, string inContent)
        {
            return Read(inExtension, System.Text.Encoding.UTF8.GetBytes(inContent));
        }

        private static IFile Read(string inExtension, byte[] inContent)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + inExtension);
            File.WriteAllBytes(path, inContent);
            try
            {
                IFileReader reader = ReadFileSteps.ReaderFor(inExtension);
                Task<IFile> read = Task.Run(() => reader.TryReadFile(null, path, CancellationToken.None, null));
                Assert.True(read.Wait(TimeSpan.FromSeconds(30)), "the read did not come back");
                return read.Result;
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Theory]
        [InlineData(".CATPart")]
        [InlineData(".sldprt")]
        public void CadFileWithoutKernelLicenceGivesNoFileTwiceInARow(string inExtension)
        {
            // The kernel refuses to start without a licence: the read gives no file, and the kernel session it
            // waited for is free again, so the next read comes back too.
            Assert.Null(Read(inExtension, "not a CAD part"));
            Assert.Null(Read(inExtension, "not a CAD part"));
        }

        [Fact]
        public void SketchUpModelTheApiCannotOpenGivesAnEmptyAssembly()
        {
            var file = Assert.IsType<SketchUpFile>(Read(".skp", "not a SketchUp model"));

            var assembly = Assert.IsType<AssembliesAssembly>(Assert.Single(file.Items));
            Assert.Equal(0, assembly.AssembliesCount);
        }
    }
}
