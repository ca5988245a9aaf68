using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Readers;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Scenes;
using Xunit;

namespace GalriVo.Tests
{
    /// <summary>
    /// The steps of ConnectedStorageService.ReadFile that the tests take behind its licence check, on the
    /// stores ProgramContext registers as Program.Main does.
    /// </summary>
    internal static class ReadFileSteps
    {
        /// <summary>
        /// The factory's reader for inExtension, first by priority. FileReaderFactory.ReadFile also asks the
        /// licence service, which grants nothing here (FakeLicenseService), so the reader is called directly as
        /// ReadFile then does.
        /// </summary>
        internal static IFileReader ReaderFor(string inExtension)
        {
            return new FileReaderFactory().GetAllFileReaders().First(r => r.FileExtensions != null
                && r.FileExtensions.Any(e => e.Ext.Equals(inExtension, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Imports inFile into a new scene document named inName, with a root scene and the mesh parameters of
        /// its tolerances, as ReadFile does.
        /// </summary>
        internal static async Task<(SceneDocument Document, MeshMakerParameter MeshParameters)> ImportAsync(IFile inFile, string inName, double inLinearTolerance)
        {
            var document = new SceneDocument(inLinearTolerance, 0.1);
            document.SetUserNameRaw(inName);
            var scene = new Scene();
            document.SetRootRaw(scene);
            scene.SetDocumentRaw(document);
            var meshParameters = new MeshMakerParameter(document.LinearTolerance, document.AngularTolerance);
            Assert.True(await document.ImportFromFileAsync(inFile, inName, false, new HandleContext { Parameters = meshParameters }));
            return (document, meshParameters);
        }

        /// <summary>
        /// Makes the renderings of the document's shapes that are no occurrence and saves it TextBased, as ReadFile
        /// does; returns the saved bytes.
        /// </summary>
        internal static byte[] RenderAndSave(SceneDocument inDocument, MeshMakerParameter inMeshParameters)
        {
            Assert.All(inDocument.Scene.ShapeList.Where(s => !s.IsOccurrence), s => Assert.True(s.GetOrCreateRendering(new RenderingMeshFWriter(), inMeshParameters)));
            using var memory = new MemoryStream();
            Assert.True(inDocument.Save(memory, SerializerType.TextBased, CancellationToken.None, null));
            return memory.ToArray();
        }
    }
}
