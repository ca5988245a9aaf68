/*
 * Reads material documents from files with the material extension, loading either the
 * binary-serialized document or only its header through Editable, and records on the loaded
 * document the path it came from.
 */
using System;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Core.Types;
using System.IO;
using System.Threading;
using GalriVo.Base.RW.Readers;
using GalriVo.Base.Editables;
using GalriVo.Base.RW;
using CacheResources = GalriVo.Geometry.Properties.Resources;

namespace GalriVo.Geometry.Documents
{
    /// <summary>
    /// File reader for <see cref="MaterialDocument"/> in .RctMat
    /// </summary>
    public class MaterialDocumentReader : FileReader
    {
        /// <summary>
        /// The single supported extension, taken from MaterialDocument.MaterialExtension so the
        /// reader and the document agree on it.
        /// </summary>
        public static readonly FileExt[] extensions = new FileExt[]
        {
            new FileExt(MaterialDocument.MaterialExtension, FileExtType.Material, "GalriVo'Touch material file")
        };

        #region extension
        public override FileExt[] FileExtensions
        {
            get
            {
                return MaterialDocumentReader.extensions;
            }
        }
        #endregion

        #region ToString
        public override string ToString()
        {
            return CacheResources.SceneDocumentReader_File;
        }
        #endregion

        #region Read
        public override IFile TryReadFile(IFileReaderFactory inFactory, string inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // After the base read, a MaterialDocument result gets the file path through
            // SetFilenameRaw; any other result, including null, is returned unchanged.
            IFile output = base.TryReadFile(inFactory, inFile, inCancellationToken, inProgress);
            MaterialDocument document = output as MaterialDocument;
            if (document != null)
                document.SetFilenameRaw(inFile);
            return output;
        }

        protected override IFile Load(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Full loads and header loads both use the binary serializer typed to
            // MaterialDocument.
            return Editable.Load<MaterialDocument>(inStream, SerializerType.Binary, inCancellationToken, inProgress);
        }

        protected override IFileHeader LoadHeader(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            return Editable.LoadHeader<MaterialDocument>(inStream, SerializerType.Binary, inCancellationToken, inProgress);
        }
        #endregion
    }
}
