namespace GalriVo.Base.Storages
{
    using Assets;
    using Context;
    using Extensions;
    using GalriVo.Core.Types;
    using GalriVo.Core.RW;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using DriveType = GalriVo.Core.RW.DriveType;

    /// <summary>
    /// Local disk.
    /// </summary>
    /// <seealso cref="GalriVo.Base.Storages.IStorage" />
    public sealed class LocalDiskStorage : Storage, IEquatable<LocalDiskStorage>
    {
        #region Fields

        /// <summary>
        /// If root director is a library.
        /// </summary>
        private readonly LibraryContentType? asLibrary;

        private LocalDiskStorageType? localDiskStorageType;

        #endregion Fields

        #region Properties

        public LocalDiskStorageType LocalDiskStorageType
        {
            get
            {
                // The drive kind is resolved lazily on first read and cached; OnRootFolderChanged
                // clears the cache so the next read recomputes it for the new root.
                if (localDiskStorageType == null)
                {
                    localDiskStorageType = GetLocalDiskStorageType(RootFolder);
                }
                return localDiskStorageType.Value;
            }
        }

        /// <summary>
        /// Gets the name of the connector resource.
        /// </summary>
        /// <value>
        /// The name of the connector resource.
        /// </value>
        protected override string ImageResourceName
        {
            get
            {
                switch (LocalDiskStorageType)
                {
                    case LocalDiskStorageType.Unknown: return "GalriVo.Base.Images.file.explorer.sourceunknown";
                    case LocalDiskStorageType.Removable: return "GalriVo.Base.Images.file.explorer.sourceremovable";
                    case LocalDiskStorageType.Fixed: return "GalriVo.Base.Images.file.explorer.sourcefixed";
                    case LocalDiskStorageType.Network: return "GalriVo.Base.Images.file.explorer.sourcenetwork";
                    case LocalDiskStorageType.CDRom: return "GalriVo.Base.Images.file.explorer.sourcecdrom";
                    case LocalDiskStorageType.MoviesSystemFolder: return "GalriVo.Base.Images.file.explorer.sourcemoviessystemfolder";
                    case LocalDiskStorageType.MusicSystemFolder: return "GalriVo.Base.Images.file.explorer.sourcemusicsystemfolder";
                    case LocalDiskStorageType.PicturesSystemFolder: return "GalriVo.Base.Images.file.explorer.sourcepicturessystemfolder";
                    case LocalDiskStorageType.DigitalCameraImagesFolder: return "GalriVo.Base.Images.file.explorer.sourcedigitalcameraimagesfolder";
                    default: return "GalriVo.Base.Images.file.explorer.sourceunknown";
                }
            }
        }
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalDiskStorage"/> class.
        /// </summary>
        /// <param name="inRootFolder">The in root folder.</param>
        public LocalDiskStorage(String inRootFolder)
            : this(LocalDiskStorageConnector.Identifier, inRootFolder)
        {
            // Every constructor resets the cached kind to null so it is derived from the root
            // folder on first use.
            IsReadOnly = false;
            asLibrary = null;
            localDiskStorageType = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalDiskStorage"/> class.
        /// </summary>
        /// <param name="inRootFolder">The in root folder.</param>
        /// <param name="inIsRoot">if set to <c>true</c> is the root folder.</param>
        public LocalDiskStorage(String inRootFolder, Boolean inIsRoot)
            : this(LocalDiskStorageConnector.Identifier, inRootFolder, inIsRoot)
        {
            IsReadOnly = false;
            asLibrary = null;
            localDiskStorageType = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalDiskStorage"/> class.
        /// </summary>
        /// <param name="inRootFolder">The in root folder.</param>
        /// <param name="inContentType">Type of the in content.</param>
        public LocalDiskStorage(String inRootFolder, LibraryContentType inContentType)
            : this(LocalDiskStorageConnector.Identifier, inRootFolder)
        {
            IsReadOnly = false;
            asLibrary = inContentType;
            localDiskStorageType = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalDiskStorage"/> class.
        /// </summary>
        /// <param name="inConnectorId">The in connector identifier.</param>
        /// <param name="inRootFolder">The in root folder.</param>
        public LocalDiskStorage(Guid inConnectorId, String inRootFolder)
            : base(inConnectorId, new LocalDiskStorageFolder(inConnectorId, inRootFolder, true))
        {
            IsReadOnly = false;
            asLibrary = null;
            localDiskStorageType = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalDiskStorage" /> class.
        /// </summary>
        /// <param name="inConnectorId">The in connector identifier.</param>
        /// <param name="inRootFolder">The in root folder.</param>
        /// <param name="inIsRoot">if set to <c>true</c> is the root folder.</param>
        public LocalDiskStorage(Guid inConnectorId, String inRootFolder, Boolean inIsRoot)
            : base(inConnectorId, new LocalDiskStorageFolder(inConnectorId, inRootFolder, inIsRoot))
        {
            IsReadOnly = false;
            asLibrary = null;
            localDiskStorageType = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalDiskStorage"/> class.
        /// </summary>
        /// <param name="inConnectorId">The in connector identifier.</param>
        /// <param name="inRootFolder">The in root folder.</param>
        /// <param name="inConfiguration">The in configuration.</param>
        public LocalDiskStorage(Guid inConnectorId, string inRootFolder, IStorageConfiguration inConfiguration)
            : base(inConnectorId, new LocalDiskStorageFolder(inConnectorId, inRootFolder, true), inConfiguration)
        {
            IsReadOnly = false;
            asLibrary = null;
            localDiskStorageType = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalDiskStorage"/> class.
        /// </summary>
        /// <param name="inStoragesServiceOptions">The in storages service options.</param>
        /// <param name="inIsRoot">if set to <c>true</c> is the root folder.</param>
        public LocalDiskStorage(StoragesServiceOptions inStoragesServiceOptions, Boolean inIsRoot)
            : this(Environment.ExpandEnvironmentVariables(inStoragesServiceOptions.DefaultLocalDiskStoragePath), inIsRoot)
        {
            // The storage subscribes to the options so that a change of the default path moves its
            // root; the constructor never unsubscribes, so the options keep a reference to this
            // instance.
            inStoragesServiceOptions.PropertyChanged += StoragesServiceOptionsPropertyChanged;
        }

        #endregion Constructor

        #region IStorage Overrides

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        ///   <c>true</c> if the current object is equal to the <paramref name="other">other</paramref> parameter; otherwise, <c>false</c>.
        /// </returns>
        public override Boolean Equals(IStorage other)
        {
            return Equals(other as LocalDiskStorage);
        }

        #endregion IStorage Overrides

        #region IEquatable<LocalDiskStorage> Members

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        ///   <c>true</c> if the current object is equal to the <paramref name="other">other</paramref> parameter; otherwise, <c>false</c>.
        /// </returns>
        public Boolean Equals(LocalDiskStorage other)
        {
            if (other == null) { return false; }
            if (asLibrary != other.asLibrary) { return false; }
            // This compares the resolved drive kinds, so the result does not depend on which
            // instance has already read LocalDiskStorageType.
            if (LocalDiskStorageType != other.LocalDiskStorageType) { return false; }
            return base.Equals(other);
        }

        #endregion IEquatable<LocalDiskStorage> Members

        /// <summary>
        /// Virtual method for checking if this is a library.
        /// </summary>
        /// <param name="outContentType">Content type or library.</param>
        /// <returns>
        /// True if <see cref="RootFolder" /> is a <see cref="ILibrary" />.
        /// </returns>
        public override Boolean IsLibrary(out LibraryContentType outContentType)
        {
            // When the storage was not created as a library, the out value is File and the method
            // returns false.
            outContentType = asLibrary.HasValue ? asLibrary.Value : LibraryContentType.File;
            return asLibrary.HasValue;
        }

        /// <summary>
        /// Tries to find <see cref="IStorageFile" />.
        /// </summary>
        /// <param name="inPath">Full path or relative path of the file.</param>
        /// <param name="outStorageFile">The out file.</param>
        /// <returns>
        /// If found.
        /// </returns>
        public override Boolean TryFindStorageFile(String inPath, out IStorageFile outStorageFile)
        {
            outStorageFile = null;
            var rootFolderPath = Path.GetFullPath(RootFolder.Path);
            if (rootFolderPath.EndsWith(Path.DirectorySeparatorChar.ToString()) == false) { rootFolderPath += Path.DirectorySeparatorChar; }
            var filePath = Path.GetFullPath(inPath);
            // Both paths are made absolute first so a relative input is resolved against the
            // current directory before the prefix test; files outside the root folder are never
            // returned.
            if (filePath.StartsWith(rootFolderPath) == false) { return false; }
            if (ApplicationContext.Current.FileHelper.FileExists(filePath) == false) { return false; }
            // A sibling file named with an extra ".png" suffix, for example "clip.mp4.png" next to
            // "clip.mp4", is attached as the preview image of the found file.
            if (ApplicationContext.Current.FileHelper.FileExists(filePath + ".png"))
            {
                outStorageFile = new LocalDiskStorageFile(ConnectorId, filePath, new LocalDiskStorageFile(ConnectorId, filePath + ".png"));
            }
            else
            {
                outStorageFile = new LocalDiskStorageFile(ConnectorId, filePath);
            }
            return outStorageFile != null;
        }

        /// <summary>
        /// Returns <c>true</c> if folder can have files.
        /// </summary>
        /// <param name="inFileExtTypesToSkip">The file extentions type to skip.</param>
        /// <param name="inFileExtTypesToKeep">The file extentions type to keep.</param>
        /// <param name="inFileExtsToSkip">The file extentions to skip.</param>
        /// <param name="inFileExtsToKeep">The file extentions to keep.</param>
        /// <returns>
        /// <c>true</c> if this instance can have files and storages; otherwise, <c>false</c>.
        /// </returns>
        public override Boolean CanHaveFiles(FileExtType[] inFileExtTypesToSkip, FileExtType[] inFileExtTypesToKeep, string[] inFileExtsToSkip, string[] inFileExtsToKeep)
        {
            // Plain drive kinds can hold any file, so they always return true; the system and
            // camera folders return false only when a given filter rules out their content kind.
            switch (LocalDiskStorageType)
            {
                case LocalDiskStorageType.Unknown:
                case LocalDiskStorageType.Removable:
                case LocalDiskStorageType.Fixed:
                case LocalDiskStorageType.Network:
                case LocalDiskStorageType.CDRom:
                    return true;

                // Each filter counts only when it is non-null and non-empty; an absent or empty
                // filter never excludes the folder.
                case LocalDiskStorageType.PicturesSystemFolder:
                    // A keep list of types that lacks Image means nothing this folder holds would
                    // be kept.
                    if ((inFileExtTypesToKeep != null && inFileExtTypesToKeep.Length > 0) && (inFileExtTypesToKeep.Contains(FileExtType.Image) == false)) { return false; }
                    if ((inFileExtTypesToSkip != null && inFileExtTypesToSkip.Length > 0) && (inFileExtTypesToSkip.Contains(FileExtType.Image) == true)) { return false; }
                    // A keep list of extensions must share at least one extension with the image
                    // set, while a skip list excludes the folder only when it covers every image
                    // extension.
                    if ((inFileExtsToKeep != null && inFileExtsToKeep.Length > 0) && (inFileExtsToKeep.ContainsAnyExt(ResourcesExtensions.ImageFilesToTexture) == false)) { return false; }
                    if ((inFileExtsToSkip != null && inFileExtsToSkip.Length > 0) && (inFileExtsToSkip.ContainsAllExt(ResourcesExtensions.ImageFilesToTexture) == true)) { return false; }
                    break;

                case LocalDiskStorageType.MoviesSystemFolder:
                    // For movies the folder stays eligible if the keep list names any one of
                    // Animation, Model or Video, and the skip list excludes it only when all three
                    // are skipped.
                    if ((inFileExtTypesToKeep != null && inFileExtTypesToKeep.Length > 0) && (inFileExtTypesToKeep.Contains(FileExtType.Animation) == false) && (inFileExtTypesToKeep.Contains(FileExtType.Model) == false) && (inFileExtTypesToKeep.Contains(FileExtType.Video) == false)) { return false; }
                    if ((inFileExtTypesToSkip != null && inFileExtTypesToSkip.Length > 0) && (inFileExtTypesToSkip.Contains(FileExtType.Animation) == true) && (inFileExtTypesToSkip.Contains(FileExtType.Model) == true) && (inFileExtTypesToSkip.Contains(FileExtType.Video) == true)) { return false; }
                    if ((inFileExtsToKeep != null && inFileExtsToKeep.Length > 0) && (inFileExtsToKeep.ContainsAnyExt(ResourcesExtensions.VideoFilesToTexture) == false)) { return false; }
                    if ((inFileExtsToSkip != null && inFileExtsToSkip.Length > 0) && (inFileExtsToSkip.ContainsAllExt(ResourcesExtensions.VideoFilesToTexture) == true)) { return false; }
                    break;

                case LocalDiskStorageType.MusicSystemFolder:
                    if ((inFileExtTypesToKeep != null && inFileExtTypesToKeep.Length > 0) && (inFileExtTypesToKeep.Contains(FileExtType.Sound) == false)) { return false; }
                    if ((inFileExtTypesToSkip != null && inFileExtTypesToSkip.Length > 0) && (inFileExtTypesToSkip.Contains(FileExtType.Sound) == true)) { return false; }
                    if ((inFileExtsToKeep != null && inFileExtsToKeep.Length > 0) && (inFileExtsToKeep.ContainsAnyExt(ResourcesExtensions.AudioFiles) == false)) { return false; }
                    if ((inFileExtsToSkip != null && inFileExtsToSkip.Length > 0) && (inFileExtsToSkip.ContainsAllExt(ResourcesExtensions.AudioFiles) == true)) { return false; }
                    break;

                case LocalDiskStorageType.DigitalCameraImagesFolder:
                    // The camera folder accepts four content types; it is ruled out only when the
                    // keep list names none of them or the skip list names all of them.
                    if ((inFileExtTypesToKeep != null && inFileExtTypesToKeep.Length > 0) && (inFileExtTypesToKeep.Contains(FileExtType.Image) == false) && (inFileExtTypesToKeep.Contains(FileExtType.Animation) == false) && (inFileExtTypesToKeep.Contains(FileExtType.Model) == false) && (inFileExtTypesToKeep.Contains(FileExtType.Video) == false)) { return false; }
                    if ((inFileExtTypesToSkip != null && inFileExtTypesToSkip.Length > 0) && (inFileExtTypesToSkip.Contains(FileExtType.Image) == true) && (inFileExtTypesToSkip.Contains(FileExtType.Animation) == true) && (inFileExtTypesToSkip.Contains(FileExtType.Model) == true) && (inFileExtTypesToSkip.Contains(FileExtType.Video) == true)) { return false; }
                    if ((inFileExtsToKeep != null && inFileExtsToKeep.Length > 0) && (inFileExtsToKeep.ContainsAnyExt(ResourcesExtensions.ImageAndVideoFilesToTexture) == false)) { return false; }
                    if ((inFileExtsToSkip != null && inFileExtsToSkip.Length > 0) && (inFileExtsToSkip.ContainsAllExt(ResourcesExtensions.ImageAndVideoFilesToTexture) == true)) { return false; }
                    break;

                default:
                    return true;
            }
            return true;
        }

        protected override void OnConfigurationPropertyChanged(PropertyChangedEventArgs e)
        {
            // When the configured Path changes, the root folder is rebuilt from it as a root
            // folder, which in turn resets the cached drive kind.
            if (string.Equals(e.PropertyName, nameof(IStorageConfiguration.Path)))
            {
                RootFolder = new LocalDiskStorageFolder(ConnectorId, Configuration.Path, true);
            }
            // The base handler runs after the root folder is replaced, so it sees the new root.
            base.OnConfigurationPropertyChanged(e);
        }

        protected override void OnRootFolderChanged()
        {
            // Clearing the cache after the base handler means LocalDiskStorageType is recomputed
            // on its next read rather than during the base notification.
            base.OnRootFolderChanged();
            localDiskStorageType = null;
        }

        /// <summary>
        /// Handles the PropertyChanged event of the <see cref="StoragesServiceOptions"/> object.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void StoragesServiceOptionsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var lStoragesServiceOptions = sender as StoragesServiceOptions;
            // Only this exact property name, compared ordinally, triggers a rebuild; other option
            // changes are ignored, as are senders of another type.
            if ((lStoragesServiceOptions != null) && string.Equals(e.PropertyName, nameof(StoragesServiceOptions.DefaultLocalDiskStoragePath), StringComparison.Ordinal))
            {
                // Environment variables in the new default path are expanded the same way as in
                // the constructor, and the root is rebuilt with the connector's own identifier
                // rather than ConnectorId.
                RootFolder = new LocalDiskStorageFolder(LocalDiskStorageConnector.Identifier, Environment.ExpandEnvironmentVariables(lStoragesServiceOptions.DefaultLocalDiskStoragePath), true);
            }
        }

        private static LocalDiskStorageType GetLocalDiskStorageType(IStorageFolder inRootFolder)
        {
            try
            {
                var lDrivesHelper = ApplicationContext.Current.FindHelper<IDrivesHelper>();
                if (lDrivesHelper != null)
                {
                    Drive[] lDrives = lDrivesHelper.GetDrives();
                    if (lDrives != null)
                    {
                        String lDownloadedlocation = inRootFolder.Path;
                        // Drives are scanned from last to first and the first drive whose full
                        // name is a prefix of the root path wins, so a later, longer entry nested
                        // under an earlier one takes precedence when the helper lists it after its
                        // parent.
                        for (var i = lDrives.Length - 1; i >= 0; i--)
                        {
                            var lDrive = lDrives[i];
                            var lDriveNameFullPath = Path.GetFullPath(lDrive.DriveName);
                            // The match is an ordinal-by-default prefix test on raw strings, so
                            // case and separator differences between the root path and the drive
                            // name decide whether a drive matches.
                            if (lDownloadedlocation.StartsWith(lDriveNameFullPath))
                            {
                                switch (lDrive.DriveType)
                                {
                                    case DriveType.CDRom:
                                        return LocalDiskStorageType.CDRom;

                                    case DriveType.Fixed:
                                        return LocalDiskStorageType.Fixed;

                                    case DriveType.Network:
                                        return LocalDiskStorageType.Network;

                                    case DriveType.NoRootDirectory:
                                        return LocalDiskStorageType.Unknown;

                                    case DriveType.Ram:
                                        return LocalDiskStorageType.Unknown;

                                    case DriveType.Removable:
                                        return LocalDiskStorageType.Removable;

                                    case DriveType.MoviesSystemFolder:
                                        return LocalDiskStorageType.MoviesSystemFolder;

                                    case DriveType.MusicSystemFolder:
                                        return LocalDiskStorageType.MusicSystemFolder;

                                    case DriveType.PicturesSystemFolder:
                                        return LocalDiskStorageType.PicturesSystemFolder;

                                    case DriveType.DigitalCamera:
                                        return LocalDiskStorageType.DigitalCameraImagesFolder;

                                    case DriveType.Unknown:
                                        return LocalDiskStorageType.Unknown;

                                    default:
                                        return LocalDiskStorageType.Unknown;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            { LogHelper.Exception(nameof(LocalDiskStorage), e); }
            // Reached when no drives helper is registered, it returns null, no drive prefixes the
            // root path, or the lookup throws; all of these fall back to Unknown.
            return LocalDiskStorageType.Unknown;
        }
    }
}
