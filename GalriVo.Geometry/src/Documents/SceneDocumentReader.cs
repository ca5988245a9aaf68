/*
 * Recognizes scene and assembly files and loads them as SceneDocument objects through the base
 * FileReader. Both CanReadFile overloads read only the header and take its FileVersion semantic
 * version. A file is accepted when the reader version from the context is at least the file
 * version; otherwise the result is a refusal with a formatted message. Load and LoadHeader do the
 * binary deserialization that the base reader calls, and TryReadFile then records the file path on
 * the loaded document.
 */
using GalriVo.Base.RW;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Core.Types;
using GalriVo.Geometry.Properties;
using System;
using System.IO;
using System.Threading;

namespace GalriVo.Geometry.Documents
{
    public class SceneDocumentReader : GalriVo.Base.RW.Readers.FileReader
    {
        /// <summary>
        /// The two extensions that this reader handles; FileExtensions hands back this same array
        /// on every call.
        /// </summary>
        public static readonly FileExt[] extensions = new FileExt[] { new FileExt(".RctScn", FileExtType.Scene, "GalriVo'Touch scene file"), new FileExt(".RctAsm", FileExtType.Assembly, "GalriVo'Touch assembly file") };

        public override FileExt[] FileExtensions
        {
            get => extensions;
        }

        public override string ToString()
        {
            return Properties.Resources.SceneDocumentReader_File;
        }

        public override CanReadFileResult CanReadFile(IFileReaderFactory inFactory, string inFile, CanReadFileContext inContext)
        {
            // If no header can be read, the file is refused before any version check.
            IFileHeader tFileHeader = TryReadFileHeader(inFactory, inFile, CancellationToken.None, null);
            if (tFileHeader == null)
            {
                return CanReadFileResult.CanNotRead;
            }

            SemVersionFileHeaderProperty tVersionFileHeaderProperty;
            // A header without a FileVersion property is refused outright, with no message.
            if (!tFileHeader.TryGetByIdentifier("FileVersion", out tVersionFileHeaderProperty))
            {
                return CanReadFileResult.CanNotRead;
            }

            GalriVo.Base.Types.SemVersion tFileVersion = tVersionFileHeaderProperty.PropertyValue;
            GalriVo.Base.Types.SemVersion tReaderVersion = GalriVo.Base.Types.SemVersion.Parse(inContext.ReaderFileVersion, false);

            // For example, reader 2.1.0 with file 2.0.3 is accepted with an empty message, while
            // reader 2.0.0 with file 2.1.0 is refused with a message that names 2.1.0.
            bool tAccept = tReaderVersion >= tFileVersion;
            return new CanReadFileResult(tAccept, tAccept ? string.Empty : string.Format(GalriVo.Geometry.Properties.Resources.SceneDocumentReader_CanNotReadFile_F1, tFileVersion.ToString()));
        }

        /// <summary>
        /// Same steps as the path overload, except that the header is read from the given stream.
        /// </summary>
        public override CanReadFileResult CanReadFile(IFileReaderFactory inFactory, Stream inStream, CanReadFileContext inContext)
        {
            IFileHeader tFileHeader = this.TryReadFileHeader(inFactory, inStream, CancellationToken.None, null);
            if (tFileHeader == null)
            {
                return CanReadFileResult.CanNotRead;
            }

            SemVersionFileHeaderProperty tVersionFileHeaderProperty;
            if (!tFileHeader.TryGetByIdentifier("FileVersion", out tVersionFileHeaderProperty))
            {
                return CanReadFileResult.CanNotRead;
            }

            GalriVo.Base.Types.SemVersion tFileVersion = tVersionFileHeaderProperty.PropertyValue;
            GalriVo.Base.Types.SemVersion tReaderVersion = GalriVo.Base.Types.SemVersion.Parse(inContext.ReaderFileVersion, false);

            bool tAccept = tReaderVersion >= tFileVersion;
            return new CanReadFileResult(tAccept, tAccept ? string.Empty : string.Format(GalriVo.Geometry.Properties.Resources.SceneDocumentReader_CanNotReadFile_F1, tFileVersion.ToString()));
        }

        public override IFile TryReadFile(IFileReaderFactory inFactory, string inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            IFile tFile = base.TryReadFile(inFactory, inFile, inCancellationToken, inProgress);

            // The filename is set only when the result is a SceneDocument; null or any other
            // result is returned unchanged.
            var tSceneDocument = tFile as SceneDocument;
            if (tSceneDocument is not null)
            {
                // The Raw setter stores the path without going through the public setter.
                tSceneDocument.SetFilenameRaw(inFile);
            }

            return tFile;
        }

        protected override IFile Load(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Deserializes the whole stream as a SceneDocument in binary form, passing the
            // cancellation token and progress on.
            return GalriVo.Base.Editables.Editable.Load<SceneDocument>(inStream, GalriVo.Base.RW.SerializerType.Binary, inCancellationToken, inProgress);
        }

        protected override IFileHeader LoadHeader(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Reads only the binary header, which is all that CanReadFile needs in order to check
            // the file version.
            return GalriVo.Base.Editables.Editable.LoadHeader<SceneDocument>(inStream, GalriVo.Base.RW.SerializerType.Binary, inCancellationToken, inProgress);
        }
    }
}
