/*
 * Keeps a disk cache of converted storage files. Each cached payload sits in the cache directory
 * next to a small text sidecar that records the connector and source path it came from, the
 * source's size and last modification, the cache format and application versions, and the
 * tolerances used. DoRun scans the directory for sidecars and rebuilds an in-memory index keyed
 * first by connector id, then by file path. SaveCacheFileAsync writes a payload plus its sidecar
 * and adds it to that index. TryOpenCacheFile looks a file up in the index and hands back a stream
 * only when every recorded value still matches, dropping stale entries as it finds them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Services;
using GalriVo.Base.Storages;
using GalriVo.Base.Types;

namespace GalriVo.Base.RW
{
    public sealed class CacheFileService : Service, ICacheFileService, IEquatable<CacheFileService>
    {
        #region Sub-Classes
        /// <summary>
        /// In-memory form of one sidecar. FileWriteAsync and FileRead store the fields as ten text
        /// lines in a fixed order, so the two methods must always change together.
        /// </summary>
        private class CacheFileInfos
        {
            /// <summary>
            /// Round-trip format for LastModification: a UTC timestamp to the millisecond with a
            /// literal Z. It is written and parsed with the invariant culture, so a sidecar reads
            /// back the same on any machine culture.
            /// </summary>
            public const string DateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.fff'Z'";

            public Guid ConnectorId;
            public string FilePath;
            /// <summary>
            /// SaveCacheFileAsync stores both paths as bare file names, and TryOpenCacheFile
            /// combines them with the cache directory before touching disk.
            /// </summary>
            public string CacheFilePath;
            public string CacheInfosPath;
            public long Size;
            public DateTime LastModification;
            public SemVersion CacheFileVersion;
            public string ApplicationVersion;
            public double LinearTolerance;
            public double AngularTolerance;


            /// <summary>
            /// Packs only size and last modification, the two values CanGetCacheFile compares
            /// against the live storage properties.
            /// </summary>
            public GalriVo.Core.RW.FileProperties GetFileProperties()
            {
                return new GalriVo.Core.RW.FileProperties()
                {
                    Size = Size,
                    LastModification = LastModification,
                };
            }

            public async Task FileWriteAsync(string inPath)
            {
                using (Stream tStream = await ApplicationContext.Current.FileHelper.FileWriteAsync(inPath, true))
                {
                    using (StreamWriter tWriter = new StreamWriter(tStream))
                    {
                        tWriter.WriteLine(ConnectorId.ToString());
                        tWriter.WriteLine(FilePath);
                        tWriter.WriteLine(CacheFilePath);
                        tWriter.WriteLine(CacheInfosPath);
                        tWriter.WriteLine(Size.ToString());
                        // The value is converted to UTC before formatting, so the literal Z in the
                        // format describes the stored value correctly.
                        tWriter.WriteLine(LastModification.ToUniversalTime().ToString(DateTimeFormat, CultureInfo.InvariantCulture));
                        tWriter.WriteLine(CacheFileVersion.ToString());
                        tWriter.WriteLine(ApplicationVersion);
                        // Uses the invariant culture, so the decimal separator is always a period,
                        // which FileRead's invariant parse accepts.
                        tWriter.WriteLine(LinearTolerance.ToString("G", CultureInfo.InvariantCulture));
                        tWriter.WriteLine(AngularTolerance.ToString("G", CultureInfo.InvariantCulture));
                    }
                }
            }

            /// <summary>
            /// Reads the lines back in the order FileWriteAsync wrote them. A truncated sidecar
            /// makes one of the parse calls receive null and throw. Any parse or I/O error is
            /// caught and reported as false, possibly leaving the fields half filled, and DoRun
            /// then discards that sidecar.
            /// </summary>
            public bool FileRead(string inPath)
            {
                try
                {
                    using (Stream tStream = ApplicationContext.Current.FileHelper.FileRead(inPath))
                    {
                        using (StreamReader tReader = new StreamReader(tStream))
                        {
                            ConnectorId = Guid.Parse(tReader.ReadLine());
                            FilePath = tReader.ReadLine();
                            CacheFilePath = tReader.ReadLine();
                            CacheInfosPath = tReader.ReadLine();
                            Size = Int64.Parse(tReader.ReadLine());
                            LastModification = DateTime.ParseExact(tReader.ReadLine(), DateTimeFormat, CultureInfo.InvariantCulture);
                            CacheFileVersion = SemVersion.Parse(tReader.ReadLine(), false);
                            ApplicationVersion = tReader.ReadLine();
                            LinearTolerance = Double.Parse(tReader.ReadLine(), CultureInfo.InvariantCulture);
                            AngularTolerance = Double.Parse(tReader.ReadLine(), CultureInfo.InvariantCulture);
                        }
                    }
                }
                catch (Exception)
                {
                    return false;
                }

                return true;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Starts with no directory and no directory provider. The index stays empty until DoRun or
        /// SaveCacheFileAsync fills it.
        /// </summary>
        public CacheFileService() 
            : base()
        {
            Directory = null;
            GetCacheDirectory = null;

            connectors = new Dictionary<Guid, Dictionary<string, CacheFileInfos>>(5);
        }

        public CacheFileService(CacheFileService inCacheFileService)
            : this(inCacheFileService, null)
        { }

        public CacheFileService(CacheFileService inCacheFileService, CopyingInfos inInfos)
            : base(inCacheFileService, inInfos)
        {
            // Assigns the field directly, so copying raises no Directory change notification.
            directory = inCacheFileService.directory;
            GetCacheDirectory = inCacheFileService.GetCacheDirectory;

            // Copies only the outer map. The per-connector dictionaries are the same instances in
            // both services, so an entry added or removed under an existing connector in one
            // service shows up in the other.
            connectors = new Dictionary<Guid, Dictionary<string, CacheFileInfos>>(inCacheFileService.connectors);
        }
        #endregion

        #region Class Methods
        public override bool Equals(object obj)
        {
            return Equals(obj as CacheFileService);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Equality looks at the cache directory plus whatever the base Service compares. The
        /// cached index is not part of it.
        /// </summary>
        public bool Equals(CacheFileService other)
        {
            if (other == null)
                return false;

            if (!String.Equals(this.directory, other.directory))
                return false;

            return base.Equals(other);
        }
        #endregion

        #region ICacheFileService Members
        public const string CacheFileExtension = ".RcsCah";

        private string directory;

        // First key : ConnectorId, Second key : file path
        private readonly Dictionary<Guid, Dictionary<string, CacheFileInfos>> connectors;

        /// <summary>
        /// The setter ignores an unchanged value, using an ordinal comparison where two nulls are
        /// equal. Any other value is stored and raises a Data change notification.
        /// </summary>
        public string Directory
        {
            get
            {
                return this.directory;
            }
            set
            {
                if (String.Equals(this.directory, value))
                    return;

                this.directory = value;

                OnPropertyChanged(nameof(Directory), PropertyModifications.Data);
            }
        }

        /// <summary>
        /// When this is set, DoRun calls it first and uses its result as Directory, replacing any
        /// value assigned earlier.
        /// </summary>
        public GetCacheDirectoryDelegate GetCacheDirectory { get; set; }


        protected override bool DoBeforeRun()
        {
            return base.DoBeforeRun();
        }

        /// <summary>
        /// Rebuilds the index from disk. It resolves the directory, skips everything but sidecar
        /// files, loads each sidecar and files it under its connector id and source path. If the
        /// directory does not exist, it returns false without calling the base DoRun.
        /// </summary>
        protected override bool DoRun()
        {
            // Run before
            if (GetCacheDirectory != null)
            {
                Directory = GetCacheDirectory();
            }

            if (!ApplicationContext.Current.DirectoryHelper.DirectoryExists(directory))
                return false;

            string[] tFiles = ApplicationContext.Current.DirectoryHelper.GetFiles(directory, false);

            for (int i = 0; i < tFiles.Length; ++i)
            {
                string tFile = tFiles[i];

                string tExtension = Path.GetExtension(tFile);
                // The comparison is ordinal, so a sidecar whose extension differs only in letter
                // case is ignored.
                if (!String.Equals(tExtension, CacheFileExtension, StringComparison.Ordinal))
                    continue;

                // The payload is looked for beside the sidecar, with the same name and the .RctAsm
                // extension.
                string tCacheFilePath = Path.ChangeExtension(tFile, ".RctAsm");
                // A sidecar without a matching payload is not indexed.
                if (!ApplicationContext.Current.FileHelper.FileExists(tCacheFilePath))
                {
                    ApplicationContext.Current.FileHelper.FileDelete(tCacheFilePath);
                    continue;
                }

                CacheFileInfos tCacheFileInfos = new CacheFileInfos();
                // A sidecar that cannot be parsed is removed along with its payload. Delete
                // failures are swallowed, so one bad file does not stop the scan.
                if (!tCacheFileInfos.FileRead(tFile))
                {
                    try
                    {
                        ApplicationContext.Current.FileHelper.FileDelete(tCacheFilePath);
                        ApplicationContext.Current.FileHelper.FileDelete(tFile);
                    }
                    catch (Exception) { }
                    continue;
                }

                // When two sidecars name the same connector and path, the one met later in the
                // listing replaces the earlier one in the index.
                if (connectors.TryGetValue(tCacheFileInfos.ConnectorId, out Dictionary<string, CacheFileInfos> tFilesInfos))
                {
                    if (tFilesInfos.ContainsKey(tCacheFileInfos.FilePath))
                        tFilesInfos[tCacheFileInfos.FilePath] = tCacheFileInfos;
                    else
                        tFilesInfos.Add(tCacheFileInfos.FilePath, tCacheFileInfos);
                }
                else
                {
                    connectors.Add(tCacheFileInfos.ConnectorId, new Dictionary<string, CacheFileInfos>() { { tCacheFileInfos.FilePath, tCacheFileInfos } });
                }
            }

            return base.DoRun();
        }

        protected override bool DoShutdown()
        {
            return base.DoShutdown();
        }

        /// <summary>
        /// Succeeds only if the file is indexed, both files still exist, the tolerances match, and
        /// the source and versions are unchanged. On success the caller receives an open read
        /// stream on the payload. Any exception yields false with a null stream.
        /// </summary>
        public bool TryOpenCacheFile(IStorageFile inStorageFile, double inLinearTolerance, double inAngularTolerance, 
            out Stream outStream)
        {
            outStream = null;

            try
            {
                if (!connectors.TryGetValue(inStorageFile.ConnectorId, out Dictionary<string, CacheFileInfos> tCachefilesInfos))
                    return false;

                if (!tCachefilesInfos.TryGetValue(inStorageFile.Path, out CacheFileInfos tCacheFileInfos))
                    return false;

                // Test cache infos file exists
                string tCacheInfosPath = tCacheFileInfos.CacheInfosPath;
                // A missing sidecar or payload only removes the index entry. Whichever file still
                // exists is left on disk.
                if (!ApplicationContext.Current.FileHelper.FileExists(Path.Combine(this.directory, tCacheInfosPath)))
                {
                    tCachefilesInfos.Remove(inStorageFile.Path);
                    return false;
                }

                // test cache file exists
                string tCacheFilePath = tCacheFileInfos.CacheFilePath;
                if (!ApplicationContext.Current.FileHelper.FileExists(Path.Combine(this.directory, tCacheFilePath)))
                {
                    tCachefilesInfos.Remove(inStorageFile.Path);
                    return false;
                }

                // test tolerance
                if (!inLinearTolerance.EqualsWithTol(tCacheFileInfos.LinearTolerance, Maths.Tolerances.Length))
                    return false;
                if (!inAngularTolerance.EqualsWithTol(tCacheFileInfos.AngularTolerance, Maths.Tolerances.AngleRadian))
                    return false;

                // test cache file vs. storage file
                if (!CanGetCacheFile(tCacheFileInfos, inStorageFile))
                {
                    // The source changed, or the cache came from another format or application
                    // version. The entry and both files are discarded, so a later save starts
                    // fresh.
                    tCachefilesInfos.Remove(inStorageFile.Path);
                    ApplicationContext.Current.FileHelper.FileDelete(Path.Combine(this.directory, tCacheFilePath));
                    ApplicationContext.Current.FileHelper.FileDelete(Path.Combine(this.directory, tCacheInfosPath));
                    return false;
                }

                outStream = ApplicationContext.Current.FileHelper.FileRead(Path.Combine(this.directory, tCacheFileInfos.CacheFilePath));

                return true;
            }
            catch (Exception)
            {
                outStream = null;
            }
            return false;
        }

        /// <summary>
        /// Writes the payload under a fresh GUID name with the given extension, then the sidecar,
        /// and only then updates the index. A failure part-way therefore leaves no index entry.
        /// Exceptions are caught and discarded, and a payload written before the failure stays on
        /// disk.
        /// </summary>
        public async Task SaveCacheFileAsync(IStorageFile inStorageFile, 
            double inLinearTolerance, double inAngularTolerance,
            Stream inStream, string inExt, CancellationToken inCancellationToken)
        {
            try
            {
                string tCacheFilePath = Guid.NewGuid().ToString() + inExt;
                using (Stream tStream = await ApplicationContext.Current.FileHelper.FileWriteAsync(Path.Combine(this.directory, tCacheFilePath), true))
                {
                    // Copies from inStream's current position and then rewinds it to the start, so
                    // inStream must be seekable. If it is not, the resulting exception ends the
                    // save through the catch below.
                    inStream.CopyTo(tStream);
                    inStream.Seek(0, SeekOrigin.Begin);
                }

                // Size and last modification are fetched after the copy. They become the reference
                // values CanGetCacheFile compares later.
                GalriVo.Core.RW.FileProperties tProperties = await ApplicationContext.Current.StoragesService.GetPropertiesAsync(inStorageFile, inCancellationToken);

                // For example, a payload named <guid>.ext gets the sidecar <guid>.RcsCah.
                string tCacheInfosPath = Path.ChangeExtension(tCacheFilePath, CacheFileExtension);
                CacheFileInfos tCacheFileInfos = new CacheFileInfos()
                {
                    ConnectorId = inStorageFile.ConnectorId,
                    FilePath = inStorageFile.Path,
                    CacheFilePath = tCacheFilePath,
                    CacheInfosPath = tCacheInfosPath,
                    Size = tProperties.Size,
                    LastModification = tProperties.LastModification,
                    CacheFileVersion = CurrentVersions.FileVersion,
                    ApplicationVersion = ApplicationContext.Current.ApplicationVersion,
                    LinearTolerance = inLinearTolerance,
                    AngularTolerance = inAngularTolerance,
                };
                await tCacheFileInfos.FileWriteAsync(Path.Combine(this.directory, tCacheInfosPath));

                // An existing entry for the same connector and path is overwritten. The files it
                // pointed to are not deleted here.
                if (connectors.TryGetValue(inStorageFile.ConnectorId, out Dictionary<string, CacheFileInfos> tConnectorDic))
                {
                    if (tConnectorDic.ContainsKey(inStorageFile.Path))
                        tConnectorDic[inStorageFile.Path] = tCacheFileInfos;
                    else
                        tConnectorDic.Add(inStorageFile.Path, tCacheFileInfos);
                }
                else
                {
                    connectors.Add(inStorageFile.ConnectorId,
                        new Dictionary<string, CacheFileInfos>()
                        {
                            {
                                inStorageFile.Path,
                                tCacheFileInfos
                            }
                        });
                }
            }
            catch (Exception)
            { }
        }


        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }


        /// <summary>
        /// Returns true only when three things hold: the live storage properties equal the recorded
        /// size and last modification, the cache file version matches the current one, and the
        /// application version matches exactly, compared ordinally.
        /// </summary>
        private static bool CanGetCacheFile(CacheFileInfos inCacheFileInfos, IStorageFile inStorageFile)
        {
            IStoragesService tStoragesService = ApplicationContext.Current.StoragesService;

            // test file size & last modification
            if (!tStoragesService.GetProperties(inStorageFile).Equals(inCacheFileInfos.GetFileProperties()))
                return false;

            // test cache file version
            if (CurrentVersions.FileVersion != inCacheFileInfos.CacheFileVersion)
                return false;

            // test application version
            if (!String.Equals(ApplicationContext.Current.ApplicationVersion, inCacheFileInfos.ApplicationVersion, StringComparison.Ordinal))
                return false;

            return true;
        }
        #endregion

        #region ICloneable Members
        public override object Clone()
        {
            return new CacheFileService(this);
        }
        #endregion

        #region IEditable Members
        public override object Copy(CopyingInfos inInfos)
        {
            return new CacheFileService(this, inInfos);
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Nothing to release here. Every file opened in this class is closed within the same call,
        /// except the stream TryOpenCacheFile hands to its caller.
        /// </summary>
        protected override void Dispose(bool disposing)
        { }
        #endregion
    }
}
