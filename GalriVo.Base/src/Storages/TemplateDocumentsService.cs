/*
 * A service that keeps track of the VR and AR template documents and of a local templates folder.
 * On run it subscribes to asset loading and to changes in its options, and it registers the
 * templates folder as a storage if that folder exists. Each asset load or template option change
 * cancels any running search and starts a new one on the thread pool. The search scans every
 * template library storage and fills four fields: the effective VR and AR templates and the
 * built-in defaults. DefaultTemplateChanged is raised when any of the four changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using GalriVo.Base.Assets;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Data;
using GalriVo.Base.Editables;
using GalriVo.Base.Options;
using GalriVo.Base.Properties;
using GalriVo.Base.Services;
using GalriVo.Base.Types;
using GalriVo.Core.Services;

namespace GalriVo.Base.Storages
{
    public sealed class TemplateDocumentsService : Service, ITemplateDocumentsService, IEquatable<TemplateDocumentsService>
    {
        #region Globales

        /// <summary>
        /// Asset identifiers that mark the built-in VR and AR template files inside template
        /// libraries. UpdateTemplates compares LibraryStorageFile assets against them.
        /// </summary>
        private static readonly Guid DefaultTemplateIdentifierVR = new Guid("91e9491b-703f-4863-9bc4-b02f5f7e0f46");
        private static readonly Guid DefaultTemplateIdentifierAR = new Guid("c52f552d-bbf6-42b7-b8c5-6366d16305ec");

        /// <summary>
        /// Still holds the unexpanded %USERPROFILE% token. GetTemplatesDirectory and
        /// GetDefaultTemplatesDirectory expand it on each call, so the path follows the current
        /// environment.
        /// </summary>
        private static readonly string DefaultTemplatesDirectory = Path.Combine("%USERPROFILE%", "3D Objects", Resources.TemplateDocumentsService_Templates);

        #endregion

        #region Members

        /// <summary>
        /// Effective VR template: the custom file when one was found, otherwise the built-in
        /// default. It is null before the first search completes, and again after a VR option
        /// change until the next search finishes.
        /// </summary>
        private IStorageFile templateVR;
        /// <summary>
        /// Built-in VR template found by asset identifier, kept apart from templateVR so callers
        /// can still reach it when a custom template is in use.
        /// </summary>
        private IStorageFile defaultTemplateVR;
        private IStorageFile templateAR;
        private IStorageFile defaultTemplateAR;

        /// <summary>
        /// Storage registered with StoragesService for the current templates folder. It is kept so
        /// it can be removed when the folder option changes.
        /// </summary>
        private LocalDiskStorage templatesStorage;

        /// <summary>
        /// Source of the search that is currently running, if any. RunUpdateTemplatesTask cancels
        /// it before starting another search, and the continuation resets it to null.
        /// </summary>
        private CancellationTokenSource tokenSource;

        #endregion

        #region Events

        /// <summary>
        /// Raised at the end of UpdateTemplates, which runs inside Task.Run, so handlers may be
        /// called on a thread-pool thread.
        /// </summary>
        public event DefaultTemplateChangedEventHandler DefaultTemplateChanged;

        public event TemplatesDirectoryChangedEventHandler TemplatesDirectoryChanged;
        #endregion

        #region Constructors

        public TemplateDocumentsService()
            : base()
        {
            this.templateVR = null;
            this.defaultTemplateVR = null;
            this.templateAR = null;
            this.defaultTemplateAR = null;

            this.templatesStorage = null;
            this.tokenSource = null;
        }

        public TemplateDocumentsService(TemplateDocumentsService inTemplateDocumentsService)
            : this(inTemplateDocumentsService, null)
        {
        }

        /// <summary>
        /// No template or storage state is copied. The copy starts empty and fills its fields only
        /// after it is run and receives its own events.
        /// </summary>
        public TemplateDocumentsService(TemplateDocumentsService inTemplateDocumentsService, CopyingInfos inInfos)
            : base(inTemplateDocumentsService, inInfos)
        {
            this.templateVR = null;
            this.defaultTemplateVR = null;
            this.templateAR = null;
            this.defaultTemplateAR = null;

            this.templatesStorage = null;
            this.tokenSource = null;
        }
        #endregion

        #region Methods

        public override bool Equals(object obj)
        {
            return this.Equals(obj as TemplateDocumentsService);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// No search runs here. The template fields stay null until AssetsLoaded fires or a
        /// template option changes.
        /// </summary>
        protected override bool DoRun()
        {
            IAssetsService assetsService;
            if (ApplicationContext.Current.TryFindService<IAssetsService>(out assetsService))
            {
                assetsService.AssetsLoaded += this.OnAssetsLoaded;
            }

            var optionsManager = ApplicationContext.Current.OptionsManager;
            if (optionsManager != null)
            {
                var tdsOptions = optionsManager.GetOptions<TemplateDocumentsServiceOptions>();
                if (tdsOptions != null)
                {
                    tdsOptions.PropertyChanged += this.OptionsPropertyChanged;
                }
            }

            var templatesDirectory = this.GetTemplatesDirectory();

            // A missing folder is not created. No storage is registered, and the folder is checked
            // again only when a directory option changes.
            if (Context.ApplicationContext.Current.DirectoryHelper.DirectoryExists(templatesDirectory))
            {
                this.templatesStorage = new LocalDiskStorage(templatesDirectory, LibraryContentType.TemplateFile);
                Context.ApplicationContext.Current.StoragesService.Add(this.templatesStorage);
            }

            return base.DoRun();
        }

        /// <summary>
        /// Removes the same two handlers that DoRun added, so no search is started after shutdown.
        /// </summary>
        protected override bool DoShutdown()
        {
            IAssetsService assetsService;
            if (ApplicationContext.Current.TryFindService<IAssetsService>(out assetsService))
            {
                assetsService.AssetsLoaded -= this.OnAssetsLoaded;
            }

            var optionsManager = ApplicationContext.Current.OptionsManager;
            if (optionsManager != null)
            {
                var tdsOptions = optionsManager.GetOptions<TemplateDocumentsServiceOptions>();
                if (tdsOptions != null)
                {
                    tdsOptions.PropertyChanged -= this.OptionsPropertyChanged;
                }
            }

            return base.DoShutdown();
        }


        /// <summary>
        /// Returns whatever the last completed search stored. A call made while a search is running
        /// gets the previous value, or null.
        /// </summary>
        public IStorageFile GetTemplateVR()
        {
            return this.templateVR;
        }

        public IStorageFile GetDefaultTemplateVR()
        {
            return this.defaultTemplateVR;
        }


        public IStorageFile GetTemplateAR()
        {
            return this.templateAR;
        }

        public IStorageFile GetDefaultTemplateAR()
        {
            return this.defaultTemplateAR;
        }


        /// <summary>
        /// Uses the custom folder only when UseCustomTemplatesDirectory is set and the custom path
        /// is non-empty. For example, the flag on with an empty path still gives the default
        /// folder.
        /// </summary>
        public string GetTemplatesDirectory()
        {
            string directory = null;
            var optionsManager = ApplicationContext.Current.OptionsManager;
            if (optionsManager != null)
            {
                var tdsOptions = optionsManager.GetOptions<TemplateDocumentsServiceOptions>();
                if (tdsOptions != null)
                {
                    if (tdsOptions.UseCustomTemplatesDirectory)
                    {
                        directory = tdsOptions.CustomTemplatesDirectory;
                    }
                }
            }

            if (string.IsNullOrEmpty(directory))
            {
                directory = DefaultTemplatesDirectory;
            }
            // Environment variables are expanded in custom paths too, so a custom value such as
            // "%USERPROFILE%\\Templates" works. Variables that are not defined are left as
            // written.
            directory = Environment.ExpandEnvironmentVariables(directory);

            return directory;
        }

        public string GetDefaultTemplatesDirectory()
        {
            return Environment.ExpandEnvironmentVariables(DefaultTemplatesDirectory);
        }

        private void OnDefaultTemplateChanged()
        {
            this.DefaultTemplateChanged?.Invoke(this, new DefaultTemplateChangedEventArgs());
        }

        private void OnTemplatesDirectoryChanged()
        {
            this.TemplatesDirectoryChanged?.Invoke(this, new TemplatesDirectoryChangedEventArgs());
        }

        /// <summary>
        /// A finished asset load may have changed the library contents, so the templates are
        /// searched again.
        /// </summary>
        private void OnAssetsLoaded(IAssetsService inSender, AssetsLoadedEventArgs inEventArgs)
        {
            this.RunUpdateTemplatesTask();
        }

        /// <summary>
        /// The property names compared here must match the strings the option setters pass to
        /// OnPropertyChanged. A renamed property would otherwise be ignored without any error.
        /// </summary>
        private void OptionsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, "UseCustomDefaultTemplateVR"))
            {
                // The effective template is cleared at once, so getters return null while the new
                // search runs. The default field is kept.
                this.templateVR = null;

                this.RunUpdateTemplatesTask();
            }
            else if (string.Equals(e.PropertyName, "CustomDefaultTemplateVR"))
            {
                this.templateVR = null;

                this.RunUpdateTemplatesTask();
            }
            else if (string.Equals(e.PropertyName, "UseCustomDefaultTemplateAR"))
            {
                this.templateAR = null;

                this.RunUpdateTemplatesTask();
            }
            else if (string.Equals(e.PropertyName, "CustomDefaultTemplateAR"))
            {
                this.templateAR = null;

                this.RunUpdateTemplatesTask();
            }
            else if (string.Equals(e.PropertyName, "UseCustomTemplatesDirectory") ||
                string.Equals(e.PropertyName, "CustomTemplatesDirectory"))
            {
                // The old folder's storage is unregistered before the new path is resolved, so the
                // two folders are never registered at the same time.
                if (this.templatesStorage != null)
                {
                    Context.ApplicationContext.Current.StoragesService.Remove(this.templatesStorage);
                }

                var templatesDirectory = GetTemplatesDirectory();

                if (Context.ApplicationContext.Current.DirectoryHelper.DirectoryExists(templatesDirectory))
                {
                    this.templatesStorage = new LocalDiskStorage(templatesDirectory, LibraryContentType.TemplateFile);
                    Context.ApplicationContext.Current.StoragesService.Add(this.templatesStorage);
                }

                // Raised whether or not the new folder exists, so listeners can react to the path
                // change itself.
                this.OnTemplatesDirectoryChanged();
            }
        }

        private void RunUpdateTemplatesTask()
        {
            // Cancelling makes the older search throw at its next ThrowIfCancellationRequested, so
            // only the newest search writes the fields and raises the event.
            if (this.tokenSource != null)
            {
                this.tokenSource.Cancel();
            }
            var source = new CancellationTokenSource();
            this.tokenSource = source;
            var ct = source.Token;
            // The token is also passed to Task.Run, so a search cancelled before it starts never
            // runs. Because the task is not awaited, exceptions from the search reach only the
            // continuation.
            Task.Run(async () => await this.UpdateTemplates(ct), ct)
                .ContinueWith(t =>
                {
                    // Clears the field when the task ends, cancelled or not, unless a newer
                    // source has replaced it.
                    Interlocked.CompareExchange(ref this.tokenSource, null, source);
                })
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Looks for the custom AR and VR files by exact path in every template library, and for
        /// the default files by asset identifier. A custom path not found in any library is taken
        /// from disk if the file exists. Each effective template is the custom file when one was
        /// found, otherwise the default.
        /// </summary>
        private async Task UpdateTemplates(CancellationToken inCancellationToken)
        {
            string customDefaultTemplateArPath = null;
            string customDefaultTemplateVrPath = null;

            IStorageFile customDefaultTemplateArFile = null;
            IStorageFile customDefaultTemplateVrFile = null;

            IStorageFile defaultTemplateArFile = null;
            IStorageFile defaultTemplateVrFile = null;

            var optionsManager = ApplicationContext.Current.OptionsManager;
            if (optionsManager != null)
            {
                var options = optionsManager.GetOptions<TemplateDocumentsServiceOptions>();
                // Paths are trimmed because the comparison below is exact and case-sensitive. For
                // example, " C:\\t.vrt" matches a file at "C:\\t.vrt" only after trimming.
                if (options.UseCustomDefaultTemplateAR)
                {
                    customDefaultTemplateArPath = options.CustomDefaultTemplateAR?.Trim();
                }

                if (options.UseCustomDefaultTemplateVR)
                {
                    customDefaultTemplateVrPath = options.CustomDefaultTemplateVR?.Trim();
                }
            }

            var storagesService = ApplicationContext.Current.StoragesService;
            foreach (var storage in storagesService.Storages)
            {
                inCancellationToken.ThrowIfCancellationRequested();

                LibraryContentType contentType;
                // Only storages that report themselves as template-file libraries are searched,
                // which includes the folder storage registered by this service.
                if (storage.IsLibrary(out contentType) && contentType == LibraryContentType.TemplateFile)
                {
                    // The true argument is passed through to GetFilesAsync along with the token,
                    // so a cancelled listing stops the search too.
                    var files = await storagesService.GetFilesAsync(storage.RootFolder, true, inCancellationToken);
                    if (files != null)
                    {
                        foreach (var file in files)
                        {
                            inCancellationToken.ThrowIfCancellationRequested();

                            if (file != null)
                            {
                                // A file is taken as the AR custom first. With the else-if, a file
                                // matching the custom path is not also checked against the default
                                // identifiers. If both custom paths are equal, the first match
                                // becomes AR and VR is resolved later from disk.
                                if (customDefaultTemplateArFile == null &&
                                    string.Equals(file.Path, customDefaultTemplateArPath))
                                {
                                    customDefaultTemplateArFile = file;
                                }
                                else if (customDefaultTemplateVrFile == null &&
                                    string.Equals(file.Path, customDefaultTemplateVrPath))
                                {
                                    customDefaultTemplateVrFile = file;
                                }
                                else
                                {
                                    // Only library files carry an Asset, so only they can be
                                    // recognised as built-in defaults. The first match per
                                    // identifier wins.
                                    var libraryFile = file as LibraryStorageFile;
                                    if (libraryFile != null)
                                    {
                                        if (defaultTemplateArFile == null &&
                                            libraryFile.Asset.AssetIdentifier == DefaultTemplateIdentifierAR)
                                        {
                                            defaultTemplateArFile = libraryFile;
                                        }
                                        else if (defaultTemplateVrFile == null &&
                                            libraryFile.Asset.AssetIdentifier == DefaultTemplateIdentifierVR)
                                        {
                                            defaultTemplateVrFile = libraryFile;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Falls back to a file object built from the raw path, for custom templates kept
            // outside any library.
            if (customDefaultTemplateArFile == null &&
                !string.IsNullOrEmpty(customDefaultTemplateArPath) &&
                await ApplicationContext.Current.FileHelper.FileExistsAsync(customDefaultTemplateArPath))
            {
                customDefaultTemplateArFile = new LocalDiskStorageFile(LocalDiskStorageConnector.Identifier, customDefaultTemplateArPath);
            }

            if (customDefaultTemplateVrFile == null &&
                !string.IsNullOrEmpty(customDefaultTemplateVrPath) &&
                await ApplicationContext.Current.FileHelper.FileExistsAsync(customDefaultTemplateVrPath))
            {
                customDefaultTemplateVrFile = new LocalDiskStorageFile(LocalDiskStorageConnector.Identifier, customDefaultTemplateVrPath);
            }

            bool modif = false;

            // Example: a custom VR path that matched nothing and is not on disk leaves
            // customDefaultTemplateVrFile null, so templateVrFile is the default VR library file,
            // or null if none was found.
            var templateArFile = (customDefaultTemplateArFile != null ? customDefaultTemplateArFile : defaultTemplateArFile);
            var templateVrFile = (customDefaultTemplateVrFile != null ? customDefaultTemplateVrFile : defaultTemplateVrFile);
            // Compared by reference. An object built from disk on each search counts as a change
            // every time, while library files reused by StoragesService do not.
            if (!ReferenceEquals(this.defaultTemplateAR, defaultTemplateArFile))
            {
                this.defaultTemplateAR = defaultTemplateArFile;
                modif = true;
            }

            if (!ReferenceEquals(this.defaultTemplateVR, defaultTemplateVrFile))
            {
                this.defaultTemplateVR = defaultTemplateVrFile;
                modif = true;
            }

            if (!ReferenceEquals(this.templateAR, templateArFile))
            {
                this.templateAR = templateArFile;
                modif = true;
            }

            if (!ReferenceEquals(this.templateVR, templateVrFile))
            {
                this.templateVR = templateVrFile;
                modif = true;
            }

            // Raised once per search, however many of the four fields changed.
            if (modif)
            {
                this.OnDefaultTemplateChanged();
            }
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Only base equality is checked. The template fields are runtime state and are not part of
        /// equality.
        /// </summary>
        public bool Equals(TemplateDocumentsService other)
        {
            if (other == null)
                return false;

            return base.Equals(other);
        }

        public override object Clone()
        {
            return new TemplateDocumentsService(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new TemplateDocumentsService(this, inInfos);
        }

        protected override void Dispose(bool disposing)
        {
        }
        #endregion
    }
}
