/*
 * Abstract base for a storage. It holds a connector id, a system flag, a read-only flag that
 * constructors set to true, a root folder and an optional configuration. Name and display texts
 * are taken from the root folder, and icon resource names combine the image name with the current
 * theme colour. The Configuration setter moves its PropertyChanged subscription to the new object
 * and forwards changes to an overridable hook, and the RootFolder setter calls
 * OnRootFolderChanged. A URI lookup resolves the connector, checks the URI, turns it into a path
 * and then hands it to the abstract path lookup.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Core.Types;
using GalriVo.Base.Assets;
using GalriVo.Base.Comparers;

namespace GalriVo.Base.Storages
{
    public abstract class Storage : IStorage
    {
        /// <summary>
        /// Private so that every change goes through the setter, which keeps the event subscription
        /// in step.
        /// </summary>
        private IStorageConfiguration configuration;
        public readonly bool IsSystem;
        public readonly Guid ConnectorId;
        /// <summary>
        /// Name, GetTitle, GetDescription and GetTreeText dereference this field, so they need a
        /// non-null root folder.
        /// </summary>
        private IStorageFolder rootFolder;
        public IStorageConfiguration Configuration
        {
            get { return configuration; }
            // The old configuration is unsubscribed first, so it no longer calls into this storage
            // after being replaced.
            protected set
            {
                if (ReferenceEquals(configuration, value))
                    return;
                if (configuration != null)
                    configuration.PropertyChanged -= Configuration_PropertyChanged;
                configuration = value;
                if (configuration != null)
                    configuration.PropertyChanged += Configuration_PropertyChanged;
            }
        }
        bool IStorage.IsSystem
        {
            get { return IsSystem; }
        }
        /// <summary>
        /// Constructors set this to true; only a subclass can change it.
        /// </summary>
        public bool IsReadOnly { get; protected set; }
        Guid IStorageConnectorIdProvider.ConnectorId
        {
            get { return ConnectorId; }
        }
        public virtual string Name
        {
            get { return rootFolder.Name; }
        }
        private string IconsColor
        {
            // Read on each access, so the icon names follow theme changes.
            get { return ApplicationContext.Current.GetApplicationThemeIconColorString(); }
        }
        protected virtual string ImageResourceName
        {
            get { return "GalriVo.Base.Images.underconstruction"; }
        }
        /// <summary>
        /// Built from the image base name, the theme icon colour and an extension, e.g.
        /// "GalriVo.Base.Images.underconstruction.&lt;colour&gt;.ico"; it changes when the theme
        /// colour changes.
        /// </summary>
        public string IcoResourceName
        {
            get { return ImageResourceName + "." + IconsColor + ".ico"; }
        }
        public string PngResourceName
        {
            // Same pattern as the .ico name, with the ".png" extension.
            get { return ImageResourceName + "." + IconsColor + ".png"; }
        }
        public virtual Assembly ResourceAssembly
        {
            // The assembly that defines IStorage; a subclass whose images live elsewhere overrides
            // this.
            get { return typeof(IStorage).GetTypeInfo().Assembly; }
        }
        public IStorageFolder RootFolder
        {
            get { return rootFolder; }
            // Constructors assign the field directly, so OnRootFolderChanged runs only for later
            // changes.
            protected set
            {
                if (ReferenceEquals(rootFolder, value))
                    return;
                rootFolder = value;
                OnRootFolderChanged();
            }
        }
        protected Storage(Guid inConnectorId, IStorageFolder inRootFolder)
        {
            IsSystem = false;
            IsReadOnly = true;
            ConnectorId = inConnectorId;
            rootFolder = inRootFolder;
            // Goes through the property so that, when a configuration is given, its subscription
            // is made; null leaves nothing attached.
            Configuration = null;
        }
        protected Storage(Guid inConnectorId, IStorageFolder inRootFolder, IStorageConfiguration inConfiguration)
        {
            IsSystem = false;
            IsReadOnly = true;
            ConnectorId = inConnectorId;
            rootFolder = inRootFolder;
            Configuration = inConfiguration;
        }
        protected Storage(Guid inConnectorId, IStorageFolder inRootFolder, bool inIsSystem)
        {
            IsSystem = inIsSystem;
            IsReadOnly = true;
            ConnectorId = inConnectorId;
            rootFolder = inRootFolder;
            Configuration = null;
        }
        public abstract bool Equals(IStorage other);
        /// <summary>
        /// Compares the shared state a subclass's Equals(IStorage) can build on; the configuration
        /// is not part of it.
        /// </summary>
        protected bool Equals(Storage other)
        {
            if (other == null)
                return false;
            if (!IsSystem.Equals(other.IsSystem))
                return false;
            if (!IsReadOnly.Equals(other.IsReadOnly))
                return false;
            if (!ConnectorId.Equals(other.ConnectorId))
                return false;
            // Root folders are compared with the shared folder comparer instead of by reference.
            if (!StorageFolderEqualityComparer.Instance.Equals(rootFolder, other.rootFolder))
                return false;
            return true;
        }
        public virtual bool IsLibrary(out LibraryContentType outContentType)
        {
            // By default a storage is not a library, and the out value is File.
            outContentType = LibraryContentType.File;
            return false;
        }
        public virtual bool TryFindStorageFile(Uri inUri, out IStorageFile outStorageFile)
        {
            // Every failed step returns false with the out file left null.
            outStorageFile = null;
            IStorageConnector connector = ApplicationContext.Current.StoragesService.GetConnector(ConnectorId);
            if (connector == null)
                return false;
            if (!connector.IsUriValid(inUri))
                return false;
            string path;
            if (!connector.TryGetPathFromUri(inUri, out path))
                return false;
            return TryFindStorageFile(path, out outStorageFile);
        }
        public abstract bool TryFindStorageFile(string inPath, out IStorageFile outStorageFile);
        /// <summary>
        /// The default accepts any filters and reports that files may be present.
        /// </summary>
        public virtual bool CanHaveFiles(FileExtType[] inFileExtTypesToSkip, FileExtType[] inFileExtTypesToKeep, string[] inFileExtsToSkip, string[] inFileExtsToKeep)
        {
            return true;
        }
        /// <summary>
        /// Private forwarder so that subclasses override OnConfigurationPropertyChanged without
        /// handling the subscription themselves.
        /// </summary>
        private void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnConfigurationPropertyChanged(e);
        }
        protected virtual void OnConfigurationPropertyChanged(PropertyChangedEventArgs e)
        {
        }
        protected virtual void OnRootFolderChanged()
        {
        }
        public virtual string GetTitle()
        {
            return rootFolder.GetTitle();
        }
        public virtual string GetDescription()
        {
            return rootFolder.GetDescription();
        }
        public virtual string GetTreeText()
        {
            return rootFolder.GetTreeText();
        }
    }
}
