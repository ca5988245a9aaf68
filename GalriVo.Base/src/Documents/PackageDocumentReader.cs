/*
 * Reads a package file, a zip archive holding a "Manifest.xml" entry, registered under a single
 * ".RctPkg" extension. Load and LoadHeader each open the archive from the given stream, find the
 * manifest entry and deserialize it as a PackageManifest with the application's XML serializer.
 * Load returns the manifest itself as the loaded file. LoadHeader reduces the manifest to a header
 * that holds only its version.
 */
using GalriVo.Base.Documents;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Readers;

using GalriVo.Core.RW;
using GalriVo.Core.Types;
using System.IO;
using System.IO.Compression;
using System.Threading;

namespace GalriVo.Base.Documents
{
    /// <summary>
    /// Class for reader of package files. (File which contains other files, like relation between a project file and a Zip file).
    /// </summary>
    public class PackageDocumentReader : FileReader
    {
        #region Public static fields

        // Known Readers (associated with extensions).
        public static readonly FileExt[] extensions = new FileExt[] { new FileExt(".RctPkg", FileExtType.GalriVoTouchPackage, "GalriVo'Touch project file") };

        #endregion


        #region Public override properties

        /// <summary>
        /// Returns the shared static extensions array, so every instance reports the same one-entry
        /// list.
        /// </summary>
        public override FileExt[] FileExtensions => extensions;

        #endregion


        #region Public override methods
        
        public override string ToString()
        {
            return "Fichier package ";
        }

        #endregion


        #region Protected override methods

        protected override IFile Load(System.IO.Stream inStream, CancellationToken inCancellationToken, System.IProgress<GalriVo.Core.Types.ProgressValue> inProgress)
        {
            // The ZipArchive is built without leaveOpen, so disposing it at the end of this using
            // block also disposes inStream, and callers cannot read that stream afterwards.
            using (ZipArchive lZipArchive = new ZipArchive(inStream, ZipArchiveMode.Read))
            {
                ZipArchiveEntry lZipArchiveEntryManifest = lZipArchive.GetEntry("Manifest.xml");

                // A zip without a manifest entry is not treated as a package, and null is returned
                // instead of an exception.
                if (lZipArchiveEntryManifest == null)
                {
                    return null;
                }

                using (Stream lEntryStream = lZipArchiveEntryManifest.Open())
                {
                    return GalriVo.Base.Context.ApplicationContext.Current.SerializationHelper.Deserialize<PackageManifest>(SerializerType.XmlSerializer, lEntryStream);
                }
            }
        }

        protected override IFileHeader LoadHeader(System.IO.Stream inStream, CancellationToken inCancellationToken, System.IProgress<GalriVo.Core.Types.ProgressValue> inProgress)
        {
            using (ZipArchive lZipArchive = new ZipArchive(inStream, ZipArchiveMode.Read))
            {
                ZipArchiveEntry lZipArchiveEntryManifest = lZipArchive.GetEntry("Manifest.xml");

                if (lZipArchiveEntryManifest == null)
                {
                    return null;
                }

                using (Stream lEntryStream = lZipArchiveEntryManifest.Open())
                {
                    PackageManifest lPackageManifest = GalriVo.Base.Context.ApplicationContext.Current.SerializationHelper.Deserialize<PackageManifest>(SerializerType.XmlSerializer, lEntryStream);

                    // A manifest that deserializes to null also yields no header.
                    if (lPackageManifest == null)
                    {
                        return null;
                    }

                    // The header carries exactly one property, "Version", built from the
                    // manifest's SemVersion.
                    FileHeader lFileHeader = new FileHeader();
                    lFileHeader.List.Add(new SemVersionFileHeaderProperty("Version", lPackageManifest.Version));

                    return lFileHeader;
                }
            }
        }
        #endregion
    }
}
