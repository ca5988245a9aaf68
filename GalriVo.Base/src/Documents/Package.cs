/*
 * Packs a document's files into a zip archive with an XML manifest, and unpacks such an archive
 * into a folder. Export writes the manifest built by the document constructor, then copies each
 * listed file into the archive under its relative path. Import opens the archive from the supplied
 * stream or else from the file path, reads the manifest back and extracts each listed entry,
 * checking that its target stays under the destination folder and asking before it overwrites an
 * existing file. The constructor used decides which operation has its input: Export needs the
 * manifest from the document, while Import needs a path or a stream and replaces the manifest with
 * the one it reads. Both methods log exceptions and return false on failure.
 */
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;
using GalriVo.Base.RW;
using GalriVo.Base.Storages;
using GalriVo.Base.UI;
using System;
using System.IO.Compression;

namespace GalriVo.Base.Documents
{
    /// <summary>
    /// Specifies the package handler.
    /// </summary>
    public sealed class Package
    {
        /// <summary>
        /// Specifies the default manifest entry name in a package.
        /// </summary>
        private const string ManifestEntryName = "Manifest.xml";

        /// <summary>
        /// The manifest.
        /// </summary>
        private PackageManifest manifest;

        /// <summary>
        /// The package file path.
        /// </summary>
        private string packageFilePath;

        /// <summary>
        /// The main stream.
        /// </summary>
        private System.IO.Stream stream;

        /// <summary>
        /// Gets the main file once imported.
        /// </summary>
        public string MainFile
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Package" /> class.
        /// </summary>
        /// <param name="inDocument">The document.</param>
        public Package(IDocument inDocument)
        {
            // The manifest comes from the document here and is what Export writes; Import
            // overwrites it with the one read from the archive.
            this.manifest = new PackageManifest(inDocument);
            this.packageFilePath = null;
            this.stream = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Package" /> class.
        /// </summary>
        /// <param name="inPackageFilePath">The package file path.</param>
        public Package(string inPackageFilePath)
        {
            this.manifest = null;
            this.packageFilePath = inPackageFilePath;
            this.stream = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Package" /> class.
        /// </summary>
        /// <param name="inStream">The stream.</param>
        public Package(System.IO.Stream inStream)
        {
            this.manifest = null;
            this.packageFilePath = null;
            this.stream = inStream;
        }

        /// <summary>
        /// Exports the package.
        /// </summary>
        /// <param name="inDirectory">The directory.</param>
        /// <returns>Whether the export is successfull.</returns>
        public bool Export(string inDirectory)
        {
            System.IO.Stream s = null;
            ZipArchive archive = null;

            try
            {
                // The archive is written to the path passed as the argument, not into a folder
                // chosen inside it.
                s = ApplicationContext.Current.FileHelper.FileWrite(inDirectory, true);
                archive = new ZipArchive(s, ZipArchiveMode.Create);

                // The manifest goes under a fixed entry name because Import finds it by that exact
                // name.
                ZipArchiveEntry entry = archive.CreateEntry(Package.ManifestEntryName);
                using (System.IO.Stream stream = entry.Open())
                {
                    ApplicationContext.Current.SerializationHelper.Serialize(SerializerType.Xml, this.manifest, stream);
                }

                for (int i = 0; i < this.manifest.Entries.Count; i++)
                {
                    PackageEntryDescription description = this.manifest.Entries[i];
                    // Each entry is named by its relative path, which is the key Import later uses
                    // with GetEntry to find it again.
                    archive.CreateEntryFromFile(description.OriginalAbsolutePath, description.RelativePath);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a listed source file that cannot be read, ends the export
                // with false; the finally block still releases the archive and the stream.
                LogHelper.Exception("Package", ex);
                return false;
            }
            finally
            {
                // The archive is disposed before the stream is closed because disposing a
                // Create-mode ZipArchive writes the zip's central directory to the stream; closing
                // the stream first would leave the zip incomplete.
                if (archive != null)
                {
                    archive.Dispose();
                }
                if (s != null)
                {
                    s.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Imports the package.
        /// </summary>
        /// <param name="inStorageFolder">The directory.</param>
        /// <param name="inContext">The <see cref="ICommandContext" />.</param>
        /// <returns>Whether the import is successfull.</returns>
        public bool Import(IStorageFolder inStorageFolder, ICommandContext inContext)
        {
            string directory = inStorageFolder.Path;

            System.IO.Stream s = null;
            ZipArchive archive = null;

            try
            {
                if (this.stream != null)
                {
                    // A supplied stream takes precedence over the path and is closed in the
                    // finally block, so it can serve only one import.
                    s = this.stream;
                }
                else
                {
                    s = ApplicationContext.Current.FileHelper.FileRead(this.packageFilePath);
                }

                archive = new ZipArchive(s, ZipArchiveMode.Read);
                ZipArchiveEntry entry = archive.GetEntry(Package.ManifestEntryName);
                if (entry == null)
                {
                    // An archive without a manifest is rejected before anything is extracted.
                    return false;
                }

                using (System.IO.Stream stream = entry.Open())
                {
                    this.manifest = ApplicationContext.Current.SerializationHelper.Deserialize<PackageManifest>(SerializerType.Xml, stream);
                }

                // Once the user picks the all-files button, no later file is asked about.
                bool writeAll = false;

                for (int i = 0; i < this.manifest.Entries.Count; i++)
                {
                    PackageEntryDescription description = this.manifest.Entries[i];
                    entry = archive.GetEntry(description.RelativePath);
                    if (entry == null)
                    {
                        // Returning here keeps every file already extracted on disk.
                        return false;
                    }

                    string path = description.RelativePath.GetAbsolutePath(directory);
                    // Rejects entry names that resolve outside the destination: with directory
                    // C:\Import, a relative path of ..\x.txt resolves to C:\x.txt, which does not
                    // start with C:\Import\, so the import stops.
                    if (!Package.IsInsideDirectory(path, directory))
                    {
                        return false;
                    }

                    string dir = System.IO.Path.GetDirectoryName(path);
                    bool exists = ApplicationContext.Current.DirectoryHelper.DirectoryExists(dir);
                    // A directory that did not exist holds no file to overwrite, so only an
                    // existing directory leads to the overwrite question.
                    if (!exists)
                    {
                        ApplicationContext.Current.DirectoryHelper.DirectoryCreate(dir);
                    }
                    else if (!writeAll && ApplicationContext.Current.FileHelper.FileExists(path))
                    {
                        var p = new MsgBoxParameters
                        {
                            Title = Resources.Command_ImportPackageCommand_Title,
                            Text = string.Format(Resources.Command_ImportPackageCommand_OverwriteFile_F1, path),
                            Button = MsgBoxButton.YesNoCancel,
                            Icon = MsgBoxIcon.Question,
                            DefaultButton = MsgBoxReturn.Yes,
                            CustomTextFirstButton = Resources.Global_Yes,
                            CustomTextSecondButton = Resources.Command_ImportPackageCommand_AllFiles,
                            CustomTextThirdButton = Resources.Global_Cancel,
                            MessageBoxPresenter = inContext?.MessageBoxPresenter,
                        };
                        MsgBoxReturn r = ApplicationContext.MessageBox(null, p);
                        // The second button, labelled for all files, reports No, so No means
                        // overwrite this file and every later one; Yes falls through to overwrite
                        // just this file, and Cancel aborts.
                        switch (r)
                        {
                            case MsgBoxReturn.No: // All
                                writeAll = true;
                                break;
                            case MsgBoxReturn.Cancel:
                                return false;
                        }
                    }

                    entry.ExtractToFile(path, true);

                    // The first manifest entry is taken as the main file.
                    if (i == 0)
                    {
                        this.MainFile = path;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Exception("Package", ex);
                return false;
            }
            finally
            {
                if (archive != null)
                {
                    archive.Dispose();
                }
                if (s != null)
                {
                    s.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether the specified path lies within the specified directory.
        /// </summary>
        /// <param name="inPath">The path.</param>
        /// <param name="inDirectory">The directory.</param>
        /// <returns>Whether the path lies within the directory.</returns>
        private static bool IsInsideDirectory(string inPath, string inDirectory)
        {
            // An empty or null directory is checked against the current directory.
            string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(inDirectory) ? "." : inDirectory);
            // A trailing separator is added so that C:\Import does not match a sibling such as
            // C:\ImportOld\a.txt by prefix alone.
            if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal)
                && !root.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                root += System.IO.Path.DirectorySeparatorChar;
            }

            string full = System.IO.Path.GetFullPath(inPath);
            // The prefix test is ordinal and ignores case.
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
