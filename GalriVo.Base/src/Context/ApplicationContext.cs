namespace GalriVo.Base.Context
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;

    using GalriVo.Base.Commands;
    using GalriVo.Base.Comparers;
    using GalriVo.Base.Core;
    using GalriVo.Base.Data;
    using GalriVo.Base.Documents;
    using GalriVo.Base.Extensions;
    using GalriVo.Base.Helpers;
    using GalriVo.Base.Licenses;
    using GalriVo.Base.Logs;
    using GalriVo.Base.Macros;
    using GalriVo.Base.Net.Mails;
    using GalriVo.Base.Options;
    using GalriVo.Base.Parameters;
    using GalriVo.Base.Presets;
    using GalriVo.Base.Repositories;
    using GalriVo.Base.RW;
    using GalriVo.Base.RW.Converters;
    using GalriVo.Base.RW.Readers;
    using GalriVo.Base.Rooms;
    using GalriVo.Base.Security;
    using GalriVo.Base.Services;
    using GalriVo.Base.Sessions;
    using GalriVo.Base.Storages;
    using GalriVo.Base.Types;
    using GalriVo.Base.UI;
    using GalriVo.Base.UI.Generators;
    using GalriVo.Base.UI.Views;
    using GalriVo.Base.UndoRedo;
    using GalriVo.Core.Context;
    using GalriVo.Core.Helpers;
    using GalriVo.Core.Logs;
    using GalriVo.Core.Net.Updater;
    using GalriVo.Core.Plugins;
    using GalriVo.Core.RW;
    using GalriVo.Core.RW.Readers;
    using GalriVo.Core.Services;
    using GalriVo.Core.Types;

    using IAcquisitionService = GalriVo.Base.Services.IAcquisitionService;
    using IAnalyticsService = GalriVo.Base.Services.IAnalyticsService;
    using IEmailReceiverService = GalriVo.Base.Net.Mails.IEmailReceiverService;
    using IEmailSenderService = GalriVo.Base.Net.Mails.IEmailSenderService;
    using IFileReaderFactory = GalriVo.Core.RW.Readers.IFileReaderFactory;
    using IGarbageCollectorHelper = GalriVo.Base.Helpers.IGarbageCollectorHelper;
    using ILogService = GalriVo.Core.Logs.ILogService;
    using IMemberService = GalriVo.Base.Services.IMemberService;
    using INotificationsService = GalriVo.Base.Services.INotificationsService;

    /// <summary>
    /// Represents the context of the current application.
    /// This class is a singleton.
    /// </summary>
    public sealed partial class ApplicationContext : IApplicationContext, IDisposable, IContext, IEnumerable<KeyValuePair<string, object>>, INotifyPropertyChanged
    {
        #region Repositories

        private readonly Dictionary<Type, IRepository> repositories = new Dictionary<Type, IRepository>(10);
        private readonly List<IRepositoryConnection> repositoryConnections = new List<IRepositoryConnection>(50);

        #endregion Repositories

        #region Presenters

        private HashSet<IPresenter> presenters = new HashSet<IPresenter>(new ReferenceEqualityComparer<IPresenter>());

        /// <summary>
        /// Register an appropriate presenter.
        /// </summary>
        /// <param name="inPresenter">The presenter to register.</param>
        /// <returns>Whether the operation is successful.</returns>
        public bool RegisterPresenter(IPresenter inPresenter)
        {
            // Uses the reference comparer given to the set, so two distinct presenters that are
            // equal by Equals can both be registered, while the same instance is only registered
            // once.
            bool result = this.presenters.Add(inPresenter);

            if (result)
            {
                LogHelper.Log("RegisterPresenter", string.Format("{0}, {1}, {2}", inPresenter.GetType().FullName, inPresenter.Display, inPresenter));
            }

            return result;
        }

        /// <summary>
        /// Unregister an appropriate presenter.
        /// </summary>
        /// <param name="inPresenter">The presenter to unregister.</param>
        /// <returns>Whether the operation is successful.</returns>
        public bool UnregisterPresenter(IPresenter inPresenter)
        {
            bool result = this.presenters.Remove(inPresenter);

            if (result)
            {
                LogHelper.Log("UnregisterPresenter", string.Format("{0}, {1}, {2}", inPresenter.GetType().FullName, inPresenter.Display, inPresenter));
            }

            return result;
        }

        /// <summary>
        /// Tries to retrieve an appropriate presenter.
        /// </summary>
        /// <typeparam name="TPresenter">Type of presenter to get.</typeparam>
        /// <param name="outPresenter">The found presenter or null otherwise.</param>
        /// <returns>Whether the operation is successful.</returns>
        public bool TryGetPresenter<TPresenter>(out TPresenter outPresenter) where TPresenter : class, IPresenter
        {
            // Returns the first presenter assignable to the requested type, in HashSet enumeration
            // order, which is not defined. When several presenters match, which one is returned is
            // not fixed.
            foreach (IPresenter presenter in this.presenters)
            {
                TPresenter typedPresenter = presenter as TPresenter;

                if (typedPresenter != null)
                {
                    outPresenter = typedPresenter;
                    return true;
                }
            }

            outPresenter = default(TPresenter);
            return false;
        }

        /// <summary>
        /// Tries to retrieve an appropriate presenter.
        /// </summary>
        /// <typeparam name="TPresenter">Type of presenter to get.</typeparam>
        /// <param name="inDisplay">Displays of the presenter.</param>
        /// <param name="outPresenter">The found presenter or null otherwise.</param>
        /// <returns>Whether the operation is successful.</returns>
        public bool TryGetPresenter<TPresenter>(PresenterDisplay inDisplay, out TPresenter outPresenter) where TPresenter : class, IPresenter
        {
            foreach (IPresenter presenter in this.presenters)
            {
                TPresenter typedPresenter = presenter as TPresenter;

                if (typedPresenter == null)
                {
                    continue;
                }

                // Both the type and the display must match. The first presenter that satisfies
                // both is returned.
                if (typedPresenter.Display != inDisplay)
                {
                    continue;
                }

                outPresenter = typedPresenter;
                return true;
            }

            outPresenter = default(TPresenter);
            return false;
        }

        #endregion Presenters

        #region Repositories

        /// <summary>
        /// Registers an appropriate repository.
        /// </summary>
        /// <param name="inRepository">The repository to register.</param>
        /// <returns>Whether the operation could succeed or not.</returns>
        public bool AddRepository(IRepository inRepository)
        {
            lock (ThreadLock)
            {
                if (inRepository == null)
                {
                    return false;
                }

                Type type = inRepository.GetType();

                // Repositories are keyed by their exact runtime type. TryGetRepository must
                // therefore be asked with that concrete type; an interface or base type finds
                // nothing.
                if (this.repositories.ContainsKey(type))
                {
                    return false;
                }

                this.repositories.Add(type, inRepository);
                return true;
            }
        }

        /// <summary>
        /// Tries to retrieve an appropriate repository.
        /// </summary>
        /// <typeparam name="TRepository">Type of repository to get.</typeparam>
        /// <param name="outRepository">The found repository or null otherwise.</param>
        /// <returns>Whether the operation could succeed or not.</returns>
        public bool TryGetRepository<TRepository>(out TRepository outRepository) where TRepository : class, IRepository
        {
            IRepository repository;

            // Looks up the exact type only and takes no lock, unlike AddRepository.
            if (this.repositories.TryGetValue(typeof(TRepository), out repository))
            {
                outRepository = (TRepository)repository;
                return true;
            }

            outRepository = default(TRepository);
            return false;
        }

        /// <summary>
        /// Gets an appropriate repository.
        /// </summary>
        /// <typeparam name="TRepository">Type of repository to get.</typeparam>
        /// <returns>The found repository or null otherwise.</returns>
        public TRepository GetRepository<TRepository>() where TRepository : class, IRepository
        {
            this.TryGetRepository(out TRepository result);
            return result;
        }

        /// <summary>
        /// Registers an appropriate repository connection.
        /// </summary>
        /// <param name="inConnection">The repository connection to register.</param>
        /// <returns>Whether the operation could succeed or not.</returns>
        public bool AddRepositoryConnection(IRepositoryConnection inConnection)
        {
            lock (ThreadLock)
            {
                if (inConnection == null)
                {
                    return false;
                }

                Type repositoryType = inConnection.RepositoryType;

                // A connection is accepted only when a repository of its exact type is already
                // registered, so repositories must be added before their connections.
                if (!this.repositories.ContainsKey(repositoryType))
                {
                    return false;
                }

                // The list does not check for duplicates, so the same connection can be added
                // twice. RemoveRepositoryConnection removes one occurrence at a time.
                this.repositoryConnections.Add(inConnection);
                return true;
            }
        }

        /// <summary>
        /// Removes an appropriate repository connection.
        /// </summary>
        /// <param name="inConnection">The repository connection to remove.</param>
        /// <returns>Whether the operation could succeed or not.</returns>
        public bool RemoveRepositoryConnection(IRepositoryConnection inConnection)
        {
            lock (ThreadLock)
            {
                if (inConnection == null)
                {
                    return false;
                }

                return this.repositoryConnections.Remove(inConnection);
            }
        }

        /// <summary>
        /// Tries to connect to an appropriate repository.
        /// </summary>
        /// <param name="inConnection">Connection to the repository to try to connect.</param>
        /// <param name="inCancellationToken">The cancellation token for this operation.</param>
        /// <returns>Whether the operation could succeed or not.</returns>
        public bool TryToConnect(IRepositoryConnection inConnection, CancellationToken inCancellationToken)
        {
            if (inConnection == null)
            {
                return false;
            }

            // The connection is handed to the repository registered under its RepositoryType. It
            // does not need to be in the connection list.
            if (!this.repositories.TryGetValue(inConnection.RepositoryType, out IRepository repository))
            {
                return false;
            }

            return repository.TryToConnect(inConnection, inCancellationToken);
        }

        /// <summary>
        /// Opens an appropriate repository.
        /// </summary>
        /// <param name="inConnection">Connection to the repository to open.</param>
        /// <returns>The opened repository or null otherwise.</returns>
        public IRepositoryClient OpenRepository(IRepositoryConnection inConnection)
        {
            if (inConnection == null)
            {
                return null;
            }

            if (!this.repositories.TryGetValue(inConnection.RepositoryType, out IRepository repository))
            {
                return null;
            }

            return repository.Open(inConnection);
        }

        #endregion Repositories
    }

    public sealed partial class ApplicationContext
    {
        #region Language

        /// <summary>
        /// Changes the current language based on the general options.
        /// </summary>
        public void ChangeCurrentLanguage()
        {
            // Used when no general options are available.
            string currentLanguageDescr = "fr";

            ApplicationGeneralOptions generalOptions = this.OptionsManager.GetOptions<ApplicationGeneralOptions>();
            if (generalOptions != null)
            {
                currentLanguageDescr = generalOptions.CurrentLanguageDescr;
            }

            this.ChangeCurrentLanguage(currentLanguageDescr);
        }

        /// <summary>
        /// Changes the current language.
        /// </summary>
        /// <param name="inLanguageDescr">Description of the language to use.</param>
        public void ChangeCurrentLanguage(string inLanguageDescr)
        {
            // Without a host delegate, changing the language has no effect.
            if (SetCurrentLanguage != null)
            {
                SetCurrentLanguage(inLanguageDescr);
            }
        }

        #endregion Language

        #region Arguments

        /// <summary>
        /// Tries to retrieve the value of an appropriate command line argument.
        /// </summary>
        /// <param name="inCmdArg">Command line argument to look for.</param>
        /// <param name="outValue">Value of the argument or empty otherwise.</param>
        /// <returns>Whether the argument was found or not.</returns>
        public bool TryToGetCmdArgValue(string inCmdArg, out string outValue)
        {
            outValue = string.Empty;

            if (this.Arguments == null)
            {
                return false;
            }

            // The dictionary is built from the arguments on the first successful call and reused
            // afterwards. When Arguments is null, nothing is cached and the method returns false
            // with an empty value.
            if (this.cmdLineArgs == null)
            {
                this.cmdLineArgs = CmdLineArgsExtensions.ToDictionary(this.Arguments);
            }

            return this.cmdLineArgs.TryGetValue(inCmdArg, out outValue);
        }

        /// <summary>
        /// Gets the command line arguments as a single string.
        /// </summary>
        /// <returns>The concatenated arguments or empty otherwise.</returns>
        public string GetCmdArgs()
        {
            if (this.Arguments == null)
            {
                return string.Empty;
            }

            // Arguments are joined with single spaces, so the arguments "a" and "b c" come out as
            // "a b c" and the original boundaries are lost.
            return ConcatenationExtensions.Concatenate(this.Arguments, ' ');
        }

        #endregion Arguments
    }

    public sealed partial class ApplicationContext
    {
        #region Delegates

        /// <summary>
        /// The delegate to retrieve the application version to use.
        /// </summary>
        /// <returns>The application version or empty by default.</returns>
        public delegate string GetApplicationVersionDelegate();

        /// <summary>
        /// The delegate to retrieve the languages available to use.
        /// </summary>
        /// <returns>A list of languages or empty by default.</returns>
        public delegate IEnumerable<Language> GetAvailableLanguagesDelegate();

        /// <summary>
        /// The delegate to retrieve the view factory to use.
        /// </summary>
        /// <returns>The view factory to use or null by default.</returns>
        public delegate IViewFactory GetViewFactoryDelegate();

        /// <summary>
        /// The delegate to retrieve the control generator factory to use.
        /// </summary>
        /// <returns>The control generator factory to use or null by default.</returns>
        public delegate IControlGeneratorFactory GetControlGeneratorFactoryDelegate();

        /// <summary>
        /// The delegate to retrieve the document factory to use.
        /// </summary>
        /// <returns>The document factory to use or null by default.</returns>
        public delegate IDocumentFactory GetDocumentFactoryDelegate();

        /// <summary>
        /// The delegate to retrieve the command factory to use.
        /// </summary>
        /// <returns>The command factory to use or null by default.</returns>
        public delegate ICommandFactory GetCommandFactoryDelegate();

        /// <summary>
        /// The delegate to retrieve the command navigator to use.
        /// </summary>
        /// <returns>The command navigator to use or null by default.</returns>
        public delegate ICommandNavigator GetCommandNavigatorDelegate();

        /// <summary>
        /// The delegate to retrieve the file reader factory to use.
        /// </summary>
        /// <returns>The file reader factory to use or null by default.</returns>
        public delegate IFileReaderFactory GetFileReaderFactoryDelegate();

        /// <summary>
        /// The delegate to retrieve the file converter factory to use.
        /// </summary>
        /// <returns>The file converter factory to use or null by default.</returns>
        public delegate IFileConverterFactory GetFileConverterFactoryDelegate();

        /// <summary>
        /// The delegate to retrieve the known object factory to use.
        /// </summary>
        /// <returns>The known object factory to use or null by default.</returns>
        public delegate IKnownObjectFactory GetKnownObjectFactoryDelegate();

        /// <summary>
        /// The delegate to retrieve the object type resolver to use.
        /// </summary>
        /// <returns>The object type resolver to use.</returns>
        public delegate IObjectTypeResolver GetObjectTypeResolverDelegate();

        /// <summary>
        /// The delegate to retrieve the options manager to use.
        /// </summary>
        /// <returns>The options manager to use or null by default.</returns>
        public delegate IOptionsManager GetOptionsManagerDelegate();

        /// <summary>
        /// The delegate to retrieve the user interface factory to use.
        /// </summary>
        /// <returns>The user interface manager to use or throw a <see cref="NotSupportedException"/> by default.</returns>
        public delegate IUserInterfaceManager GetUserInterfaceManagerDelegate();

        /// <summary>
        /// The delegate to retrieve the application appearance manager to use.
        /// </summary>
        /// <returns>The application appearance manager to use or throw a <see cref="NotSupportedException"/> by default.</returns>
        public delegate IApplicationAppearanceManager GetApplicationAppearanceManagerDelegate();

        /// <summary>
        /// The delegate to retrieve the application presets manager to use.
        /// </summary>
        /// <returns>The application presets manager to use or throw a <see cref="NotSupportedException"/> by default.</returns>
        public delegate IApplicationPresetsManager GetApplicationPresetsManagerDelegate();

        /// <summary>
        /// The delegate to retrieve the undo redo manager to use.
        /// </summary>
        /// <returns>The undo redo manager to use or null by default.</returns>
        public delegate IUndoRedoManager GetUndoRedoManagerDelegate();

        /// <summary>
        /// The delegate to retrieve the assembly helper to use.
        /// </summary>
        /// <returns>The assembly helper to use or throw a <see cref="NotSupportedException"/> by default.</returns>
        public delegate IAssemblyHelper GetAssemblyHelperDelegate();

        /// <summary>
        /// The delegate to retrieve the garbage collector helper to use.
        /// </summary>
        /// <returns>The garbage collector helper to use or null by default.</returns>
        public delegate IGarbageCollectorHelper GetGarbageCollectorHelperDelegate();

        /// <summary>
        /// The delegate to retrieve the crypto helper to use.
        /// </summary>
        /// <returns>The crypto helper to use or throw a <see cref="NotSupportedException"/> by default.</returns>
        public delegate ICryptoHelper GetCryptoHelperDelegate();

        /// <summary>
        /// The delegate to retrieve the device client information helper to use.
        /// </summary>
        /// <returns>The device client information helper to use or null by default.</returns>
        public delegate IDeviceClientInfosHelper GetDeviceClientInfosHelperDelegate();

        /// <summary>
        /// The delegate to retrieve the directory helper to use.
        /// </summary>
        /// <returns>The directory helper to use or throw a <see cref="NotSupportedException"/> by default.</returns>
        public delegate IDirectoryHelper GetDirectoryHelperDelegate();

        /// <summary>
        /// The delegate to retrieve the file helper to use.
        /// </summary>
        /// <returns>The file helper to use or throw a <see cref="NotSupportedException"/> by default.</returns>
        public delegate IFileHelper GetFileHelperDelegate();

        /// <summary>
        /// The delegate to retrieve the serialization helper to use.
        /// </summary>
        /// <returns>The serialization helper to use or null by default.</returns>
        public delegate ISerializationHelper GetSerializationHelperDelegate();

        /// <summary>
        /// The delegate to retrieve the windows clipboard helper to use.
        /// </summary>
        /// <returns>The windows clipboard helper to use or throw a <see cref="NotSupportedException"/> by default.</returns>
        public delegate IWindowsClipboardHelper GetWindowsClipboardHelperDelegate();

        /// <summary>
        /// The delegate to retrieve the expression evaluator helper to use.
        /// </summary>
        /// <returns>The expression evaluator helper to use or null by default.</returns>
        public delegate IExpressionEvaluatorHelper GetExpressionEvaluatorHelperDelegate();

        /// <summary>
        /// The delegate to retrieve the application activation helper to use.
        /// </summary>
        /// <returns>The application activation helper to use or null by default.</returns>
        public delegate IApplicationActivationHelper GetApplicationActivationHelperDelegate();

        /// <summary>
        /// The delegate to retrieve the email sender service to use.
        /// </summary>
        /// <returns>The email sender service to use or null by default.</returns>
        public delegate IEmailSenderService GetEmailSenderServiceDelegate();

        /// <summary>
        /// The delegate to retrieve the email receiver service to use.
        /// </summary>
        /// <returns>The email receiver service to use or null by default.</returns>
        public delegate IEmailReceiverService GetEmailReceiverServiceDelegate();

        /// <summary>
        /// The delegate to retrieve the updater service to use.
        /// </summary>
        /// <returns>The updater service to use or null by default.</returns>
        public delegate IUpdaterService GetUpdaterServiceDelegate();

        /// <summary>
        /// The delegate to retrieve the plugins manager to use.
        /// </summary>
        /// <returns>The plugins manager to use or null by default.</returns>
        public delegate IPluginsManager GetPluginsManagerDelegate();

        /// <summary>
        /// The delegate to retrieve the splash screen manager to use.
        /// </summary>
        /// <returns>The splash screen manager to use or null by default.</returns>
        public delegate ISplashScreenManager GetSplashScreenManagerDelegate();

        /// <summary>
        /// The delegate to retrieve the splash screen to use.
        /// </summary>
        /// <returns>The splash screen to use or null by default.</returns>
        public delegate ISplashScreen GetSplashScreenDelegate(Assembly inResourceAssembly, string inResourceName);

        /// <summary>
        /// The delegate to retrieve the member session manager to use.
        /// </summary>
        /// <returns>The member session manager to use or null by default.</returns>
        public delegate IMemberSessionManager GetMemberSessionManagerDelegate();

        /// <summary>
        /// The delegate to retrieve the log service to use.
        /// </summary>
        /// <returns>The log service to use or null by default.</returns>
        public delegate ILogService GetLogServiceDelegate();
        
        /// <summary>
        /// The delegate to retrieve the license service to use.
        /// </summary>
        /// <returns>The license service to use or null by default.</returns>
        public delegate ILicenseService GetLicenseServiceDelegate();

        /// <summary>
        /// The delegate to retrieve the license manager service to use.
        /// </summary>
        /// <returns>The license manager service to use or null by default.</returns>
        public delegate ILicenseManagerService GetLicenseManagerServiceDelegate();

        /// <summary>
        /// The delegate to retrieve the acquisition service to use.
        /// </summary>
        /// <returns>The acquisition service to use or null by default.</returns>
        public delegate IAcquisitionService GetAcquisitionServiceDelegate();

        /// <summary>
        /// The delegate to retrieve the member service to use.
        /// </summary>
        /// <returns>The member service to use or null by default.</returns>
        public delegate IMemberService GetMemberServiceDelegate();

        /// <summary>
        /// The delegate to retrieve the analytics service to use.
        /// </summary>
        /// <returns>The analytics service to use or null by default.</returns>
        public delegate IAnalyticsService GetAnalyticsServiceDelegate();

        /// <summary>
        /// The delegate to retrieve the notifications service to use.
        /// </summary>
        /// <returns>The notifications service to use or null by default.</returns>
        public delegate INotificationsService GetNotificationsServiceDelegate();

        /// <summary>
        /// The delegate to retrieve the macro player service to use.
        /// </summary>
        /// <returns>The macro player service to use or null by default.</returns>
        public delegate IMacroPlayerService GetMacroPlayerServiceDelegate();

        /// <summary>
        /// The delegate to retrieve the macro recorder service to use.
        /// </summary>
        /// <returns>The macro recorder service to use or null by default.</returns>
        public delegate IMacroRecorderService GetMacroRecorderServiceDelegate();

        /// <summary>
        /// The delegate to retrieve the room service to use.
        /// </summary>
        /// <returns>The room service to use or null by default.</returns>
        public delegate IRoomService GetRoomServiceDelegate();

        /// <summary>
        /// The delegate to retrieve the storages service to use.
        /// </summary>
        /// <returns>The storages service to use or null by default.</returns>
        public delegate IStoragesService GetStoragesServiceDelegate();

        /// <summary>
        /// The delegate to retrieve the template documents service to use.
        /// </summary>
        /// <returns>The template documents service to use or null by default.</returns>
        public delegate ITemplateDocumentsService GetTemplateDocumentsServiceDelegate();
        
        /// <summary>
        /// The delegate to retrieve the default tolerances service to use.
        /// </summary>
        /// <returns>The default tolerances service to use or null by default.</returns>
        public delegate IDefaultTolerancesService GetDefaultTolerancesServiceDelegate();
        
        /// <summary>
        /// The delegate to retrieve the keyword recognizer service to use.
        /// </summary>
        /// <returns>The keyword recognizer service to use or null by default.</returns>
        public delegate IKeywordRecognizerService GetKeywordRecognizerServiceDelegate();

        /// <summary>
        /// The delegate to retrieve the XR management service to use.
        /// </summary>
        /// <returns>The XR management service to use or null by default.</returns>
        public delegate IXRManagementService GetXRManagementServiceDelegate();
        

        /// <summary>
        /// The delegate to notify command to prepare for quit.
        /// </summary>
        public delegate bool BeforeQuitApplicationDelegate();

        /// <summary>
        /// The delegate to notify to relaunch this or another executable.
        /// </summary>
        public delegate void AfterQuitApplicationDelegate(bool inRestart);

        /// <summary>
        /// The deleagte to retrieve the about application display.
        /// </summary>
        public delegate void AboutApplicationDelegate();

        /// <summary>
        /// The delegate to retrieve the user interface descriptor to use.
        /// </summary>
        /// <returns>The user interface described to use or null by default.</returns>
        public delegate UI.Descriptors.IUserInterfaceDescriptor GetUserInterfaceDescriptorDelegate();

        /// <summary>
        /// The delegate to initialize an appropriate options.
        /// </summary>
        /// <param name="inOptions">Options to initialize.</param>
        /// <returns>The initialized options.</returns>
        public delegate IOptions InitializeOptionsDelegate(IOptions inOptions);

        /// <summary>
        /// The delegate to set the current language.
        /// </summary>
        /// <param name="inCurrentLanguageDescr">Description of the current language.</param>
        public delegate void SetCurrentLanguageDelegate(string inCurrentLanguageDescr);

        /// <summary>
        /// The delegate to display a message box.
        /// </summary>
        /// <param name="inOwner">The owner of the message box.</param>
        /// <param name="inParameters">Message box parameters to use.</param>
        /// <returns>The message box result.</returns>
        public delegate MsgBoxReturn MsgBoxDelegate(object inOwner, MsgBoxParameters inParameters);

        /// <summary>
        /// The delegate to display an open dialog.
        /// </summary>
        /// <param name="inParameters">Open file dialog parameters to use.</param>
        /// <returns>Filenames selected by cancelled or empty otherwise.</returns>
        public delegate string[] OpenFileDialogDelegate(OpenFileDialogParameters inParameters);

        /// <summary>
        /// The delegate to display a save dialog.
        /// </summary>
        /// <param name="inParameters">Save file dialog parameters to use.</param>
        /// <returns>Filenames selected by cancelled or empty otherwise.</returns>
        public delegate string SaveFileDialogDelegate(SaveFileDialogParameters inParameters);

        /// <summary>
        /// The delegate to display an open folder dialog.
        /// </summary>
        /// <param name="inParameters">Open folder dialog parameters to use.</param>
        /// <returns>Folder path selected by cancelled or empty otherwise.</returns>
        public delegate string OpenFolderDialogDelegate(OpenFolderDialogParameters inParameters);

        /// <summary>
        /// The delegate to retrieve an instance of serializer.
        /// </summary>
        /// <returns>Serializer instance.</returns>
        public delegate ISerializer InstanciateSerializerDelegate();

        #endregion Delegates
    }

    public sealed partial class ApplicationContext
    {
        #region Delegates

        /// <summary>
        /// Gets the application version delegate to use.
        /// </summary>
        public static GetApplicationVersionDelegate GetApplicationVersion;

        /// <summary>
        /// Gets the available languages delegate to use.
        /// </summary>
        public static GetAvailableLanguagesDelegate GetAvailableLanguages = GalriVo.Base.Data.LanguageHelper.GetLanguages;

        /// <summary>
        /// Gets the view factory delegate to use.
        /// </summary>
        public static GetViewFactoryDelegate GetViewFactory = () =>
        {
            return new ViewFactory();
        };

        /// <summary>
        /// Gets the control generator factory delegate to use.
        /// </summary>
        public static GetControlGeneratorFactoryDelegate GetControlGeneratorFactory = () =>
        {
            return new ControlGeneratorFactory();
        };

        /// <summary>
        /// Gets the document factory delegate to use.
        /// </summary>
        public static GetDocumentFactoryDelegate GetDocumentFactory = () =>
        {
            return new DocumentFactory();
        };

        /// <summary>
        /// Gets the command factory delegate to use.
        /// </summary>
        public static GetCommandFactoryDelegate GetCommandFactory = () =>
        {
            return new CommandFactory();
        };

        /// <summary>
        /// Gets the command navigator delegate to use.
        /// </summary>
        public static GetCommandNavigatorDelegate GetCommandNavigator = () =>
        {
            return new CommandNavigator();
        };

        /// <summary>
        /// Gets the file reader factory delegate to use.
        /// </summary>
        public static GetFileReaderFactoryDelegate GetFileReaderFactory = () =>
        {
            return new FileReaderFactory();
        };

        /// <summary>
        /// Gets the file converter factory delegate to use.
        /// </summary>
        public static GetFileConverterFactoryDelegate GetFileConverterFactory = () =>
        {
            return new FileConverterFactory();
        };
        
        /// <summary>
        /// Gets the known object factory delegate to use.
        /// </summary>
        public static GetKnownObjectFactoryDelegate GetKnownObjectFactory = () =>
        {
            return new KnownObjectFactory();
        };
        
        /// <summary>
        /// Gets the known object type resolver delegate to use.
        /// </summary>
        public static GetObjectTypeResolverDelegate GetObjectTypeResolver = () =>
        {
            return new DefaultObjectTypeResolver();
        };
        
        /// <summary>
        /// Gets the options manager delegate to use.
        /// </summary>
        public static GetOptionsManagerDelegate GetOptionsManager = () =>
        {
            return new OptionsManager();
        };
        
        /// <summary>
        /// Gets the user interface manager delegate to use.
        /// </summary>
        public static GetUserInterfaceManagerDelegate GetUserInterfaceManager = () =>
        {
            throw new NotSupportedException("You must set an appropriate delegate of GetUserInterfaceManagerDelegate type to use this functionality");
        };

        /// <summary>
        /// Gets the application appearance manager delegate to use.
        /// </summary>
        public static GetApplicationAppearanceManagerDelegate GetApplicationAppearanceManager = () =>
        {
            throw new NotSupportedException("You must set an appropriate delegate of GetApplicationAppearanceManagerDelegate type to use this functionality");
        };
        
        /// <summary>
        /// Gets the application presets manager delegate to use.
        /// </summary>
        public static GetApplicationPresetsManagerDelegate GetApplicationPresetsManager = () =>
        {
            throw new NotSupportedException("You must set an appropriate delegate of GetApplicationPresetsManagerDelegate type to use this functionality");
        };

        /// <summary>
        /// Gets the undo redo manager delegate to use.
        /// </summary>
        public static GetUndoRedoManagerDelegate GetUndoRedoManager = () =>
        {
            return new UndoRedoManager();
        };
        
        /// <summary>
        /// Gets the assembly helper delegate to use.
        /// </summary>
        public static GetAssemblyHelperDelegate GetAssemblyHelper = () =>
        {
            throw new NotSupportedException("You must set an appropriate delegate of GetAssemblyHelperDelegate type to use this functionality");
        };

        /// <summary>
        /// Gets the garbage collector helper delegate to use.
        /// </summary>
        public static GetGarbageCollectorHelperDelegate GetGarbageCollectorHelper = () =>
        {
            return new GarbageCollectorHelper();
        };

        /// <summary>
        /// Gets the crypto helper delegate to use.
        /// </summary>
        public static GetCryptoHelperDelegate GetCryptoHelper = () =>
        {
            throw new NotSupportedException("You must set an appropriate delegate of GetCryptoHelperDelegate type to use this functionality");
        };

        /// <summary>
        /// Gets the device client information helper delegate to use.
        /// </summary>
        public static GetDeviceClientInfosHelperDelegate GetDeviceClientInfosHelper = () =>
        {
            return new FakeDeviceClientInfosHelper();
        };

        /// <summary>
        /// Gets the directory helper delegate to use.
        /// </summary>
        public static GetDirectoryHelperDelegate GetDirectoryHelper = () => 
        {
            throw new NotSupportedException("You must set an appropriate delegate of GetDirectoryHelperDelegate type to use this functionality");
        };
        
        /// <summary>
        /// Gets the file helper delegate to use.
        /// </summary>
        public static GetFileHelperDelegate GetFileHelper = () => 
        {
            throw new NotSupportedException("You must set an appropriate delegate of GetFileHelperDelegate type to use this functionality");
        };

        /// <summary>
        /// Gets the serialization helper delegate to use.
        /// </summary>
        public static GetSerializationHelperDelegate GetSerializationHelper = () =>
        {
            return new SerializationHelper();
        };

        /// <summary>
        /// Gets the expression evaluator helper delegate to use.
        /// </summary>
        public static GetExpressionEvaluatorHelperDelegate GetExpressionEvaluatorHelper = () =>
        {
            return new DefaultExpressionEvaluatorHelper();
        };

        /// <summary>
        /// Gets the windows clipboard helper delegate to use.
        /// </summary>
        public static GetWindowsClipboardHelperDelegate GetWindowsClipboardHelper = () =>
        {
            throw new NotSupportedException("You must set an appropriate delegate of GetWindowsClipboardHelper type to use this functionality");
        };

        /// <summary>
        /// Gets the application activation helper delegate to use.
        /// </summary>
        public static GetApplicationActivationHelperDelegate GetApplicationActivationHelper = null;

        /// <summary>
        /// Gets the email sender service delegate to use.
        /// </summary>
        public static GetEmailSenderServiceDelegate GetEmailSenderService = null;

        /// <summary>
        /// Gets the email receiver service delegate to use.
        /// </summary>
        public static GetEmailReceiverServiceDelegate GetEmailReceiverService = null;

        /// <summary>
        /// Gets the updater service delegate to use.
        /// </summary>
        public static GetUpdaterServiceDelegate GetUpdaterService = null;

        /// <summary>
        /// Gets the plugins manager delegate to use.
        /// </summary>
        public static GetPluginsManagerDelegate GetPluginsManager = null;

        /// <summary>
        /// Gets the splash screen manager delegate to use.
        /// </summary>
        public static GetSplashScreenManagerDelegate GetSplashScreenManager = null;

        /// <summary>
        /// Gets the splash screen delegate to use.
        /// </summary>
        public static GetSplashScreenDelegate GetSplashScreen = null;

        /// <summary>
        /// Gets the member session manager delegate to use.
        /// </summary>
        public static GetMemberSessionManagerDelegate GetMemberSessionManager = null;

        /// <summary>
        /// Gets the log service delegate to use.
        /// </summary>
        public static GetLogServiceDelegate GetLogService = () =>
        {
            return new LogService();
        };

        /// <summary>
        /// Gets the license service delegate to use.
        /// </summary>
        public static GetLicenseServiceDelegate GetLicenseService = () =>
        {
            return new FakeLicenseService();
        };

        /// <summary>
        /// Gets the license manager service delegate to use.
        /// </summary>
        public static GetLicenseManagerServiceDelegate GetLicenseManagerService = null;

        /// <summary>
        /// Gets the acquisition service delegate to use.
        /// </summary>
        public static GetAcquisitionServiceDelegate GetAcquisitionService = null;

        /// <summary>
        /// Gets the member service delegate to use.
        /// </summary>
        public static GetMemberServiceDelegate GetMemberService = null;

        /// <summary>
        /// Gets the analytics service delegate to use.
        /// </summary>
        public static GetAnalyticsServiceDelegate GetAnalyticsService = null;

        /// <summary>
        /// Gets the notifications service delegate to use.
        /// </summary>
        public static GetNotificationsServiceDelegate GetNotificationsService = () =>
        {
            return new NotificationsService();
        };

        /// <summary>
        /// Gets the macro player service delegate to use.
        /// </summary>
        public static GetMacroPlayerServiceDelegate GetMacroPlayerService = () =>
        {
            return new GalriVo.Base.Macros.MacroPlayerService();
        };

        /// <summary>
        /// Gets the macro recorder service delegate to use.
        /// </summary>
        public static GetMacroRecorderServiceDelegate GetMacroRecorderService = () =>
        {
            return new GalriVo.Base.Macros.MacroRecorderService();
        };
        
        /// <summary>
        /// Gets the room service delegate to use.
        /// </summary>
        public static GetRoomServiceDelegate GetRoomService = null;
        
        /// <summary>
        /// Gets the storages service delegate to use.
        /// </summary>
        public static GetStoragesServiceDelegate GetStoragesService = () =>
        {
            return new StoragesService(new LocalDiskStorageConnector(), new LibraryStorageConnector());
        };

        /// <summary>
        /// Gets the template documents service delegate to use.
        /// </summary>
        public static GetTemplateDocumentsServiceDelegate GetTemplateDocumentsService = () =>
        {
            return new TemplateDocumentsService();
        };
        
        /// <summary>
        /// Gets the default tolerances service delegate to use.
        /// </summary>
        public static GetDefaultTolerancesServiceDelegate GetDefaultTolerancesService = () =>
        {
            return new DefaultTolerancesService();
        };

        /// <summary>
        /// Gets the keyword recognizer service delegate to use.
        /// </summary>
        public static GetKeywordRecognizerServiceDelegate GetKeywordRecognizerService = null;

        /// <summary>
        /// Gets the XR management service delegate to use.
        /// </summary>
        public static GetXRManagementServiceDelegate GetXRManagementService = () =>
        {
            return new XRManagementService();
        };
        
        /// <summary>
        /// Gets the before quit application delegate to use.
        /// </summary>
        public static BeforeQuitApplicationDelegate BeforeQuitApplication = null;

        /// <summary>
        /// Gets the after quit application delegate to use.
        /// </summary>
        public static AfterQuitApplicationDelegate AfterQuitApplication = null;

        /// <summary>
        /// Gets the about application delegate to use.
        /// </summary>
        public static AboutApplicationDelegate AboutApplication = null;

        /// <summary>
        /// Gets the user interface descriptor delegate to use.
        /// </summary>
        public static GetUserInterfaceDescriptorDelegate GetUserInterfaceDescriptor = null;

        /// <summary>
        /// Gets the options initialized delegate to use.
        /// </summary>
        public static InitializeOptionsDelegate InitializeOptions = null;

        /// <summary>
        /// Gets the set current language delegate.
        /// </summary>
        public static SetCurrentLanguageDelegate SetCurrentLanguage = null;

        /// <summary>
        /// Displays a message box.
        /// </summary>
        public static MsgBoxDelegate MsgBox = null;

        /// <summary>
        /// Displays an open file dialog.
        /// </summary>
        public static OpenFileDialogDelegate OpenFileDialog = null;

        /// <summary>
        /// Displays a save file dialog.
        /// </summary>
        public static SaveFileDialogDelegate SaveFileDialog = null;

        /// <summary>
        /// Displays an open folder dialog.
        /// </summary>
        public static OpenFolderDialogDelegate OpenFolderDialog = null;

        /// <summary>
        /// Gets an instance of serializer.
        /// </summary>
        public static InstanciateSerializerDelegate InstanciateSerializer = () =>
        {
            return new Serializer();
        };

        #endregion Delegates
    }

    public sealed partial class ApplicationContext
    {
        #region Attributes

        /// <summary>
        /// Contains platform the current context is assigned with.
        /// </summary>
        private PlatformType platform;

        /// <summary>
        /// Contains user interface engine the current context is assigned with.
        /// </summary>
        private UiEngineType uiEngine;

        /// <summary>
        /// Contains arguments given by command line.
        /// </summary>
        private string[] arguments;

        /// <summary>
        /// Contains activation argument.
        /// </summary>
        private string activationArgument;
        
        /// <summary>
        /// Contains arguments given by command line as dictionary.
        /// </summary>
        private Dictionary<string, string> cmdLineArgs;

        /// <summary>
        /// Contains the view factory instance.
        /// </summary>
        private IViewFactory viewFactory;

        /// <summary>
        /// Contains the control generator factory instance.
        /// </summary>
        private IControlGeneratorFactory controlGeneratorFactory;

        /// <summary>
        /// Contains the document factory instance.
        /// </summary>
        private IDocumentFactory documentFactory;

        /// <summary>
        /// Contains the command factory instance.
        /// </summary>
        private ICommandFactory commandFactory;

        /// <summary>
        /// Contains the file reader factory instance.
        /// </summary>
        private IFileReaderFactory fileReaderFactory;

        /// <summary>
        /// Contains the file converter factory instance.
        /// </summary>
        private IFileConverterFactory fileConverterFactory;

        /// <summary>
        /// Contains the known object factory instance.
        /// </summary>
        private IKnownObjectFactory knownObjectFactory;
        
        /// <summary>
        /// Contains the options manager instance.
        /// </summary>
        private IOptionsManager optionsManager;
        
        /// <summary>
        /// Contains all unordered factories.
        /// </summary>
        private readonly Dictionary<Type, IFactory> factories;

        /// <summary>
        /// Contains all current factories available.
        /// </summary>
        private List<IFactory> sortedFactoriesCache;

        /// <summary>
        /// Contains the external components.
        /// </summary>
        private readonly Dictionary<string, Data.IExternalComponentData> externalComponents;
        
        /// <summary>
        /// Contains the assembly helper instance.
        /// </summary>
        private IAssemblyHelper assemblyHelper;

        /// <summary>
        /// Contains the garbarge collector helper instance.
        /// </summary>
        private IGarbageCollectorHelper garbageCollectorHelper;

        /// <summary>
        /// Contains the crypto helper instance.
        /// </summary>
        private ICryptoHelper cryptoHelper;

        /// <summary>
        /// Contains the device client information helper instance.
        /// </summary>
        private IDeviceClientInfosHelper deviceClientInfosHelper;
        
        /// <summary>
        /// Contains the directory helper instance.
        /// </summary>
        private IDirectoryHelper directoryHelper;

        /// <summary>
        /// Contains the file helper instance.
        /// </summary>
        private IFileHelper fileHelper;

        /// <summary>
        /// Contains the serialization helper instance.
        /// </summary>
        private ISerializationHelper serializationHelper;

        /// <summary>
        /// Contains the expression evaluator helper instance.
        /// </summary>
        private IExpressionEvaluatorHelper expressionEvaluatorHelper;

        /// <summary>
        /// Contains the windows clipboard helper instance.
        /// </summary>
        private IWindowsClipboardHelper windowsClipboardHelper;

        /// <summary>
        /// Contains the application activation helper instance.
        /// </summary>
        private IApplicationActivationHelper applicationActivationHelper;
        
        /// <summary>
        /// Contains all unordered helpers.
        /// </summary>
        private readonly Dictionary<Type, IHelper> helpers;

        /// <summary>
        /// Contains all current helpers available.
        /// </summary>
        private List<IHelper> sortedHelpersCache;

        /// <summary>
        /// Contains the email sender service instance.
        /// </summary>
        private IEmailSenderService emailSenderService;

        /// <summary>
        /// Contains the email receiver service instance.
        /// </summary>
        private IEmailReceiverService emailReceiverService;

        /// <summary>
        /// Contains the updater service instance.
        /// </summary>
        private IUpdaterService updaterService;

        /// <summary>
        /// Contains the log service instance.
        /// </summary>
        private ILogService logService;

        /// <summary>
        /// Contains the license service instance.
        /// </summary>
        private ILicenseService licenseService;

        /// <summary>
        /// Contains the license manager service instance.
        /// </summary>
        private ILicenseManagerService licenseManagerService;

        /// <summary>
        /// Contains the acquisition service instance.
        /// </summary>
        private IAcquisitionService acquisitionService;

        /// <summary>
        /// Contains the member service instance.
        /// </summary>
        private IMemberService memberService;

        /// <summary>
        /// Contains the analytics service instance.
        /// </summary>
        private IAnalyticsService analyticsService;

        /// <summary>
        /// Contains the notifications service instance.
        /// </summary>
        private INotificationsService notificationsService;

        /// <summary>
        /// Contains the macro player service instance.
        /// </summary>
        private GalriVo.Base.Macros.IMacroPlayerService macroPlayerService;

        /// <summary>
        /// Contains the macro recorder service instance.
        /// </summary>
        private GalriVo.Base.Macros.IMacroRecorderService macroRecorderService;

        /// <summary>
        /// Contains the room service instance.
        /// </summary>
        private IRoomService roomService;

        /// <summary>
        /// Contains the storages service instance.
        /// </summary>
        private IStoragesService storagesService;

        /// <summary>
        /// Contains the template documents service instance.
        /// </summary>
        private ITemplateDocumentsService templateDocumentsService;
        
        /// <summary>
        /// Contains the default tolerances service instance.
        /// </summary>
        private IDefaultTolerancesService defaultTolerancesService;
        
        /// <summary>
        /// Contains the default keyword recognizer service instance.
        /// </summary>
        private IKeywordRecognizerService keywordRecognizerService;

        /// <summary>
        /// Contains the XR Management service instance.
        /// </summary>
        private IXRManagementService xrManagementService;

        /// <summary>
        /// Contains the available args of all services.
        /// </summary>
        private HashSet<string> availableArgs;
        
        /// <summary>
        /// Contains all unordered services.
        /// </summary>
        private readonly Dictionary<Type, GalriVo.Core.Services.IService> services;

        /// <summary>
        /// Contains all current services available.
        /// </summary>
        private List<GalriVo.Core.Services.IService> sortedServicesCache;

        /// <summary>
        /// Contains the application domain (repository of products).
        /// </summary>
        private string applicationDomain;

        /// <summary>
        /// Contains the application domain name.
        /// </summary>
        private string domainName;

        /// <summary>
        /// Contains the product company name.
        /// </summary>
        private string companyName;

        /// <summary>
        /// Contains the product name.
        /// </summary>
        private string productName;

        /// <summary>
        /// Contains the product short name.
        /// </summary>
        private string productShortName;

        /// <summary>
        /// Contains the application version.
        /// </summary>
        private string applicationVersion;

        /// <summary>
        /// Contains the privacy policy link.
        /// </summary>
        private string privacyPolicyLink;

        /// <summary>
        /// Contains the terms of service link.
        /// </summary>
        private string termsOfServiceLink;

        /// <summary>
        /// Contains the name of the main application executable.
        /// </summary>
        private string executableName;

        /// <summary>
        /// Contains the directory of options.
        /// </summary>
        private string optionsDirectory;
        
        /// <summary>
        /// Contains the windows directory of the current user.
        /// </summary>
        private string roamingDirectory;

        /// <summary>
        /// Contains the map between full name and types.
        /// </summary>
        private readonly Dictionary<string, Type> typeByFullName;

        /// <summary>
        /// Contains all known objects identified by their type.
        /// </summary>
        private readonly DynamicDictionary contextDictionary;
        
        /// <summary>
        /// Contains the main application, has this context is running.
        /// </summary>
        private bool isRunning;
        
        /// <summary>
        /// Contains whether the main user interface was loaded.
        /// </summary>
        private bool userInferfaceLoaded;

        /// <summary>
        /// Contains whether the main menu was loaded.
        /// </summary>
        private bool mainMenuLoaded;

        /// <summary>
        /// Contains whether the current application may quit or not.
        /// </summary>
        private bool canQuit;

        /// <summary>
        /// Contains the command navigator instance.
        /// </summary>
        private ICommandNavigator commandNavigator;

        /// <summary>
        /// Contains the object type resolver instance.
        /// </summary>
        private IObjectTypeResolver objectTypeResolver;
        
        /// <summary>
        /// Contains the user interface manager instance.
        /// </summary>
        private IUserInterfaceManager userInterfaceManager;

        /// <summary>
        /// Contains the application appearance manager instance.
        /// </summary>
        private IApplicationAppearanceManager applicationAppearanceManager;

        /// <summary>
        /// Contains the application presets manager instance.
        /// </summary>
        private IApplicationPresetsManager applicationPresetsManager;

        /// <summary>
        /// Contains the undo/redo manager instance.
        /// </summary>
        private IUndoRedoManager undoRedoManager;
        
        /// <summary>
        /// Contains the plugins manager instance.
        /// </summary>
        private IPluginsManager pluginsManager;

        /// <summary>
        /// Contains the splash screen manager instance.
        /// </summary>
        private ISplashScreenManager splashScreenManager;

        /// <summary>
        /// Contains the member session manager instance.
        /// </summary>
        private IMemberSessionManager memberSessionManager;
        
        /// <summary>
        /// Contains the current member data in case the member session manager is not provided.
        /// </summary>
        private Data.IMemberData currentMember;
        
        /// <summary>
        /// Contains the type instances of all current known interfaces structures.
        /// </summary>
        private List<Assembly> assemblies;
        
        /// <summary>
        /// Contains the type instances of all current known types.
        /// </summary>
        private HashSet<Type> allTypes;
        
        /// <summary>
        /// Contains the application display (UI) theme color.
        /// </summary>
        private EnumUITheme applicationThemeColor;

        /// <summary>
        /// Contains the available known file extensions of cad files.
        /// </summary>
        private string[] availableCadFileExts;

        /// <summary>
        /// Contains the common modifier key for shortcuts.
        /// </summary>
        public Commands.Keys CommonModifier;

        /// <summary>
        /// Contains the alternate modifier key for shortcuts.
        /// </summary>
        public Commands.Keys AlternateModifier;
        
        #endregion Attributes

        #region Constructors

        /// <summary>
        /// Initializes the unique instance of the application context.
        /// </summary>
        private ApplicationContext()
        {
            // Publishes this instance to the Core context before anything else runs, so code
            // reached through the Core context during construction already sees it. The static
            // field holding this instance is declared before ThreadLock in the same file. Static
            // initializers in one file run in text order, so ThreadLock is still null while this
            // constructor runs. The constructor must therefore never take the lock or touch a
            // lazily built member.
            GalriVo.Core.Context.ApplicationContext.Current = this;

            this.CommonModifier = Commands.Keys.Control;
            this.AlternateModifier = Commands.Keys.Alt;
            this.platform = default(PlatformType);
            this.uiEngine = UiEngineType.Cmd;

            try
            {
                // ExpandEnvironmentVariables leaves an unknown variable as it is, so on a platform
                // without that variable the text comes back unchanged. The catch keeps the same
                // literal text, so the field is never null.
                this.roamingDirectory = Environment.ExpandEnvironmentVariables("%appdata%");
            }
            catch (Exception)
            {
                this.roamingDirectory = "%appdata%";
            }

            this.applicationDomain = DefaultApplicationDomain;
            this.domainName = "vendor.example";
            this.companyName = "ExampleCompany";
            this.productName = "MyProduct";
            this.productShortName = string.Empty;
            this.optionsDirectory = string.Empty;
            this.canQuit = true;

            this.services = new Dictionary<Type, GalriVo.Core.Services.IService>(10);
            this.helpers = new Dictionary<Type, IHelper>(10);
            this.factories = new Dictionary<Type, IFactory>(10);
            this.typeByFullName = new Dictionary<string, Type>(50);
            this.contextDictionary = new DynamicDictionary();
            this.externalComponents = new Dictionary<string, Data.IExternalComponentData>(20);
            this.assemblies = new List<Assembly>(50);
            this.allTypes = new HashSet<Type>();
            this.applicationThemeColor = EnumUITheme.Dark;
        }

        #endregion Constructors
    }

    public sealed partial class ApplicationContext
    {
        #region Colors

        /// <summary>
        /// Contains Application theme and associated icon color.
        /// </summary>
        public static Dictionary<EnumUITheme, string> ApplicationThemeIconColorStrings = new Dictionary<EnumUITheme, string>()
        {
            { EnumUITheme.Default, "white" },
            { EnumUITheme.Dark, "white" },
            { EnumUITheme.Bright, "black" }
        };

        /// <summary>
        /// Contains application theme color.
        /// </summary>
        public enum EnumUITheme
        {
            /// <summary>
            /// Dark is the first member, so default(EnumUITheme) is Dark. The constructor also sets
            /// Dark explicitly.
            /// </summary>
            Dark,
            Bright,
            Default
        }

        #endregion Colors

        #region Accessors

        /// <summary>
        /// Gets the context type platform.
        /// </summary>
        public PlatformType Platform
        {
            get
            {
                return this.platform;
            }
        }

        /// <summary>
        /// Gets the context user interface engine.
        /// </summary>
        public UiEngineType UiEngine
        {
            get
            {
                return this.uiEngine;
            }
        }

        /// <summary>
        /// Gets the arguments given by command line.
        /// </summary>
        public string[] Arguments
        {
            get
            {
                return this.arguments;
            }
        }

        /// <summary>
        /// Gets the pending activation argument.
        /// </summary>
        public string ActivationArgument
        {
            get
            {
                return this.activationArgument;
            }
        }

        /// <summary>
        /// Gets the view factory of the current context.
        /// </summary>
        public IViewFactory ViewFactory
        {
            get
            {
                lock (ThreadLock)
                {
                    // Lazy pattern shared by the getters below: the delegate is called once, under
                    // ThreadLock, and its result is kept. A null result is not cached, so the
                    // delegate is called again on the next read. Replacing the static delegate
                    // later has no effect once an instance exists, until ReleaseFactories clears
                    // the field.
                    if ((this.viewFactory == null) && (GetViewFactory != null))
                    {
                        this.viewFactory = GetViewFactory();
                    }

                    return this.viewFactory;
                }
            }
        }

        /// <summary>
        /// Gets the control generator factory of the current context.
        /// </summary>
        public IControlGeneratorFactory ControlGeneratorFactory
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.controlGeneratorFactory == null) && (GetControlGeneratorFactory != null))
                    {
                        this.controlGeneratorFactory = GetControlGeneratorFactory();
                    }

                    return this.controlGeneratorFactory;
                }
            }
        }

        /// <summary>
        /// Gets the document factory of the current context.
        /// </summary>
        public IDocumentFactory DocumentFactory
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.documentFactory == null) && (GetDocumentFactory != null))
                    {
                        this.documentFactory = GetDocumentFactory();
                    }

                    return this.documentFactory;
                }
            }
        }

        /// <summary>
        /// Gets the command factory of the current context.
        /// </summary>
        public ICommandFactory CommandFactory
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.commandFactory == null) && (GetCommandFactory != null))
                    {
                        this.commandFactory = GetCommandFactory();
                    }

                    // Unlike most getters, this one falls back to a new instance when the delegate
                    // is null or returns null. CommandFactory, FileReaderFactory,
                    // FileConverterFactory and CommandNavigator therefore never return null.
                    if (this.commandFactory == null)
                    {
                        this.commandFactory = new CommandFactory();
                    }

                    return this.commandFactory;
                }
            }
        }

        /// <summary>
        /// Gets the file reader factory of the current context.
        /// </summary>
        public IFileReaderFactory FileReaderFactory
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.fileReaderFactory == null) && (GetFileReaderFactory != null))
                    {
                        this.fileReaderFactory = GetFileReaderFactory();
                    }

                    if (this.fileReaderFactory == null)
                    {
                        this.fileReaderFactory = new FileReaderFactory();
                    }

                    return this.fileReaderFactory;
                }
            }
        }

        /// <summary>
        /// Gets the file converter factory of the current context.
        /// </summary>
        public IFileConverterFactory FileConverterFactory
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.fileConverterFactory == null) && (GetFileConverterFactory != null))
                    {
                        this.fileConverterFactory = GetFileConverterFactory();
                    }

                    if (this.fileConverterFactory == null)
                    {
                        this.fileConverterFactory = new FileConverterFactory();
                    }

                    return this.fileConverterFactory;
                }
            }
        }

        /// <summary>
        /// Gets the known object factory of the current context.
        /// </summary>
        public IKnownObjectFactory KnownObjectFactory
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.knownObjectFactory == null) && (GetKnownObjectFactory != null))
                    {
                        this.knownObjectFactory = GetKnownObjectFactory();
                    }

                    return this.knownObjectFactory;
                }
            }
        }
        
        /// <summary>
        /// Gets the options manager of the current context.
        /// </summary>
        public IOptionsManager OptionsManager
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.optionsManager == null) && (GetOptionsManager != null))
                    {
                        this.optionsManager = GetOptionsManager();
                    }

                    return this.optionsManager;
                }
            }
        }
        
        /// <summary>
        /// Gets all factories known by the application context.
        /// </summary>
        public IEnumerable<IFactory> Factories
        {
            get
            {
                // The cache is built once, on first enumeration. It holds registered factories
                // first, then the defaults from GetDefaultFactoriesEnumerable. Once it exists,
                // AddFactory refuses new factories. The defaults are also written into the
                // dictionary here. Dictionary.Add throws if a factory of the same runtime type was
                // already registered through AddFactory, so a registered factory must not share a
                // type with a default one. This getter takes no lock of its own; only the
                // individual factory getters do.
                if (this.sortedFactoriesCache == null)
                {
                    this.sortedFactoriesCache = new List<IFactory>(20);

                    foreach (var factory in this.factories)
                    {
                        IFactory f = factory.Value;

                        if (f == null)
                        {
                            continue;
                        }

                        this.sortedFactoriesCache.Add(f);
                    }

                    foreach (var factory in this.GetDefaultFactoriesEnumerable())
                    {
                        if (factory == null)
                        {
                            continue;
                        }

                        Type type = factory.GetType();
                        // After this, TryGetFactory and TryFindFactory also see the default
                        // factories. Before the first enumeration of Factories, they see only the
                        // registered ones.
                        this.factories.Add(type, factory);

                        this.sortedFactoriesCache.Add(factory);
                    }
                }

                return this.sortedFactoriesCache;
            }
        }
        
        /// <summary>
        /// Clears all factories.
        /// </summary>
        public void ClearFactories()
        {
            if (this.viewFactory != null)
            {
                this.viewFactory.Clear();
            }

            if (this.controlGeneratorFactory != null)
            {
                this.controlGeneratorFactory.Clear();
            }

            if (this.documentFactory != null)
            {
                this.documentFactory.Clear();
            }

            if (this.commandFactory != null)
            {
                this.commandFactory.Clear();
            }

            if (this.fileReaderFactory != null)
            {
                this.fileReaderFactory.Clear();
            }

            if (this.fileConverterFactory != null)
            {
                this.fileConverterFactory.Clear();
            }

            if (this.knownObjectFactory != null)
            {
                this.knownObjectFactory.Clear();
            }
            
            if (this.optionsManager != null)
            {
                this.optionsManager.Clear();
            }

            // Empties the registration dictionary, but sortedFactoriesCache keeps its entries.
            // AddFactory keeps refusing, and Factories returns the old list.
            this.factories.Clear();
        }

        /// <summary>
        /// Releases all factories so that they can be reloaded again.
        /// </summary>
        public void ReleaseFactories()
        {
            // Only the fields are cleared. The next read of each property asks its delegate again.
            // The factories dictionary and the factory cache still hold the previous instances.
            this.viewFactory = null;
            this.controlGeneratorFactory = null;
            this.documentFactory = null;
            this.commandFactory = null;
            this.fileReaderFactory = null;
            this.fileConverterFactory = null;
            this.knownObjectFactory = null;
            this.optionsManager = null;
        }

        /// <summary>
        /// Adds an appropriate factory.
        /// </summary>
        /// <param name="inFactory">Factory to add.</param>
        /// <returns>Whether the operation succeeded or not.</returns>
        public bool AddFactory(IFactory inFactory)
        {
            lock (ThreadLock)
            {
                if (inFactory == null)
                {
                    return false;
                }

                // Registration closes as soon as Factories has been enumerated, because the cache
                // would not pick up the new entry. AddHelper, by contrast, appends to its cache.
                if (this.sortedFactoriesCache != null)
                {
                    return false;
                }

                Type type = inFactory.GetType();

                if (this.factories.ContainsKey(type))
                {
                    return false;
                }

                this.factories.Add(type, inFactory);
                return true;
            }
        }

        /// <summary>
        /// Tries to retrieve an appropriate factory.
        /// </summary>
        /// <typeparam name="TFactory">Type of factory to get.</typeparam>
        /// <param name="outFactory">Factory found for given type or null otherwise.</param>
        /// <returns>Whether the operation could succeed or not.</returns>
        public bool TryGetFactory<TFactory>(out TFactory outFactory) where TFactory : IFactory
        {
            // Exact-type lookup: an interface type finds nothing, so use TryFindFactory for that.
            if (this.factories.TryGetValue(typeof(TFactory), out IFactory factory))
            {
                outFactory = (TFactory)factory;
                return true;
            }

            outFactory = default(TFactory);
            return false;
        }

        /// <summary>
        /// Gets for an appropriate factory.
        /// </summary>
        /// <typeparam name="TFactory">Type of factory to get.</typeparam>
        /// <returns>Factory found for given type or null otherwise.</returns>
        public TFactory GetFactory<TFactory>() where TFactory : IFactory
        {
            this.TryGetFactory(out TFactory result);
            return result;
        }

        /// <summary>
        /// Tries to get for an appropriate factory, based on the assumption
        /// that only a one instance is registered in the context !
        /// </summary>
        /// <typeparam name="TFactory">Type of factory to find.</typeparam>
        /// <param name="outFactory">Factory found for given type.</param>
        /// <returns>Whether the operation succeeded or not.</returns>
        public bool TryFindFactory<TFactory>(out TFactory outFactory) where TFactory : IFactory
        {
            Type type = typeof(TFactory);

            // Returns the first factory in dictionary order whose type implements or derives from
            // the requested type, which is why the summary assumes a single match.
            foreach (var factory in this.factories.Values)
            {
                if (factory.GetType().ImplementsOrIsSubclassOf(type))
                {
                    outFactory = (TFactory)factory;
                    return true;
                }
            }

            outFactory = default(TFactory);
            return false;
        }

        /// <summary>
        /// Finds for an appropriate factory, based on the assumption
        /// that only a one instance is registered in the context !
        /// </summary>
        /// <typeparam name="TFactory">Type of factory to find.</typeparam>
        /// <returns>Factory found for given type.</returns>
        public TFactory FindFactory<TFactory>() where TFactory : IFactory
        {
            this.TryFindFactory(out TFactory result);
            return result;
        }

        /// <summary>
        /// Gets a default factories enumerable.
        /// </summary>
        /// <returns>Enumerable of default factories.</returns>
        private IEnumerable<IFactory> GetDefaultFactoriesEnumerable()
        {
            yield return this.ViewFactory;
            yield return this.ControlGeneratorFactory;
            yield return this.DocumentFactory;
            yield return this.CommandFactory;
            yield return this.FileReaderFactory;
            yield return this.FileConverterFactory;
            yield return this.KnownObjectFactory;
            yield return this.OptionsManager;
        }

        /// <summary>
        /// Gets all external components known by the application context.
        /// </summary>
        public IEnumerable<Data.IExternalComponentData> ExternalComponents
        {
            get
            {
                foreach (KeyValuePair<string, Data.IExternalComponentData> externalComponent in this.externalComponents)
                {
                    yield return externalComponent.Value;
                }
            }
        }
        
        /// <summary>
        /// Adds an appropriate external component.
        /// </summary>
        /// <param name="inExternalComponentData">External component to add.</param>
        public void AddExternalComponent(Data.IExternalComponentData inExternalComponentData)
        {
            // A null component makes this line throw. Components without a name, and repeated
            // names, are ignored silently, so the first component registered under a name wins.
            if (string.IsNullOrEmpty(inExternalComponentData.Name))
            {
                return;
            }

            if (this.externalComponents.ContainsKey(inExternalComponentData.Name))
            {
                return;
            }

            this.externalComponents.Add(inExternalComponentData.Name, inExternalComponentData);
        }

        /// <summary>
        /// Removes an appropriate external component.
        /// </summary>
        /// <param name="inName">Name of the external component to remove.</param>
        public void RemoveExternalComponent(string inName)
        {
            if (string.IsNullOrEmpty(inName))
            {
                return;
            }

            if (!this.externalComponents.ContainsKey(inName))
            {
                return;
            }

            this.externalComponents.Remove(inName);
        }

        /// <summary>
        /// Gets the assembly helper of the current context.
        /// </summary>
        public IAssemblyHelper AssemblyHelper
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.assemblyHelper == null) && (GetAssemblyHelper != null))
                    {
                        this.assemblyHelper = GetAssemblyHelper();
                    }

                    return this.assemblyHelper;
                }
            }
        }

        /// <summary>
        /// Gets the garbage collector helper of the current context.
        /// </summary>
        public IGarbageCollectorHelper GarbageCollectorHelper
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.garbageCollectorHelper == null) && (GetGarbageCollectorHelper != null))
                    {
                        this.garbageCollectorHelper = GetGarbageCollectorHelper();
                    }

                    return this.garbageCollectorHelper;
                }
            }
        }

        /// <summary>
        /// Gets the crypto helper of the current context.
        /// </summary>
        public ICryptoHelper CryptoHelper
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.cryptoHelper == null) && (GetCryptoHelper != null))
                    {
                        this.cryptoHelper = GetCryptoHelper();
                    }

                    return this.cryptoHelper;
                }
            }
        }

        /// <summary>
        /// Gets the device client information helper of the current context.
        /// </summary>
        public IDeviceClientInfosHelper DeviceClientInfosHelper
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.deviceClientInfosHelper == null) && (GetDeviceClientInfosHelper != null))
                    {
                        this.deviceClientInfosHelper = GetDeviceClientInfosHelper();
                    }

                    return this.deviceClientInfosHelper;
                }
            }
        }

        /// <summary>
        /// Gets the directory helper of the current context.
        /// </summary>
        public IDirectoryHelper DirectoryHelper
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.directoryHelper == null) && (GetDirectoryHelper != null))
                    {
                        this.directoryHelper = GetDirectoryHelper();
                    }

                    return this.directoryHelper;
                }
            }
        }

        /// <summary>
        /// Gets the file helper of the current context.
        /// </summary>
        public IFileHelper FileHelper
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.fileHelper == null) && (GetFileHelper != null))
                    {
                        this.fileHelper = GetFileHelper();
                    }

                    return this.fileHelper;
                }
            }
        }
        
        /// <summary>
        /// Gets the serialization helper of the current context.
        /// </summary>
        public ISerializationHelper SerializationHelper
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.serializationHelper == null) && (GetSerializationHelper != null))
                    {
                        this.serializationHelper = GetSerializationHelper();
                    }

                    return this.serializationHelper;
                }
            }
        }
        
        /// <summary>
        /// Gets the expression evaluator helper of the current context.
        /// </summary>
        public IExpressionEvaluatorHelper ExpressionEvaluatorHelper
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.expressionEvaluatorHelper == null) && (GetExpressionEvaluatorHelper != null))
                    {
                        this.expressionEvaluatorHelper = GetExpressionEvaluatorHelper();
                    }

                    return this.expressionEvaluatorHelper;
                }
            }
        }

        /// <summary>
        /// Gets the windows clipboard helper of the current context.
        /// </summary>
        public IWindowsClipboardHelper WindowsClipboardHelper
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.windowsClipboardHelper == null) && (GetWindowsClipboardHelper != null))
                    {
                        this.windowsClipboardHelper = GetWindowsClipboardHelper();
                    }

                    return this.windowsClipboardHelper;
                }
            }
        }

        /// <summary>
        /// Gets the application activation helper of the current context.
        /// </summary>
        public IApplicationActivationHelper ApplicationActivationHelper
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.applicationActivationHelper == null) && (GetApplicationActivationHelper != null))
                    {
                        this.applicationActivationHelper = GetApplicationActivationHelper();
                    }

                    return this.applicationActivationHelper;
                }
            }
        }
        
        /// <summary>
        /// Gets all helpers known by the application context.
        /// </summary>
        public IEnumerable<IHelper> Helpers
        {
            get
            {
                // Built once, like the factory cache. Default helpers are added to the dictionary
                // here, so a helper registered earlier with the same runtime type as a default one
                // makes Dictionary.Add throw. With the default delegates, AssemblyHelper,
                // CryptoHelper, DirectoryHelper, FileHelper and WindowsClipboardHelper throw
                // NotSupportedException, so the first enumeration throws unless those delegates
                // are set.
                if (this.sortedHelpersCache == null)
                {
                    this.sortedHelpersCache = new List<IHelper>(20);

                    foreach (var helper in this.helpers)
                    {
                        IHelper h = helper.Value;

                        if (h == null)
                        {
                            continue;
                        }

                        this.sortedHelpersCache.Add(h);
                    }

                    foreach (var helper in this.GetDefaultHelpersEnumerable())
                    {
                        if (helper == null)
                        {
                            continue;
                        }

                        Type type = helper.GetType();
                        this.helpers.Add(type, helper);

                        this.sortedHelpersCache.Add(helper);
                    }
                }

                return this.sortedHelpersCache;
            }
        }
        
        /// <summary>
        /// Adds an appropriate helper.
        /// </summary>
        /// <param name="inHelper">Helper to add.</param>
        /// <returns>Whether the operation succeeded or not.</returns>
        public bool AddHelper(IHelper inHelper)
        {
            lock (ThreadLock)
            {
                if (inHelper == null)
                {
                    return false;
                }

                Type type = inHelper.GetType();

                if (this.helpers.ContainsKey(type))
                {
                    return false;
                }

                this.helpers.Add(type, inHelper);

                // Keeps an already built cache in step with the dictionary, so helpers can still
                // be added after the first enumeration of Helpers.
                if (this.sortedHelpersCache != null)
                {
                    this.sortedHelpersCache.Add(inHelper);
                }

                return true;
            }
        }

        /// <summary>
        /// Tries to retrieve an appropriate helper.
        /// </summary>
        /// <typeparam name="THelper">Type of helper to get.</typeparam>
        /// <param name="outHelper">Helper found for given type or null otherwise.</param>
        /// <returns>Whether the operation could succeed or not.</returns>
        public bool TryGetHelper<THelper>(out THelper outHelper) where THelper : IHelper
        {
            // Exact runtime-type lookup, like TryGetFactory. An interface type finds nothing
            // unless it is also the registered key.
            if (this.helpers.TryGetValue(typeof(THelper), out IHelper helper))
            {
                outHelper = (THelper)helper;
                return true;
            }

            outHelper = default(THelper);
            return false;
        }

        /// <summary>
        /// Gets for an appropriate helper.
        /// </summary>
        /// <typeparam name="THelper">Type of helper to get.</typeparam>
        /// <returns>Helper found for given type or null otherwise.</returns>
        public THelper GetHelper<THelper>() where THelper : IHelper
        {
            this.TryGetHelper(out THelper result);
            return result;
        }

        /// <summary>
        /// Tries to get for an appropriate helper, based on the assumption
        /// that only a one instance is registered in the context !
        /// </summary>
        /// <typeparam name="THelper">Type of helper to find.</typeparam>
        /// <param name="outHelper">Helper found for given type.</param>
        /// <returns>Whether the operation succeeded or not.</returns>
        public bool TryFindHelper<THelper>(out THelper outHelper) where THelper : IHelper
        {
            Type helperType = typeof(THelper);

            // Unlike TryFindFactory and TryFindService, this searches Helpers rather than the raw
            // dictionary. It therefore builds the helper cache, defaults included, on first use.
            foreach (IHelper helper in this.Helpers)
            {
                Type type = helper.GetType();

                if (!type.ImplementsOrIsSubclassOf(helperType))
                {
                    continue;
                }

                outHelper = (THelper)helper;
                return true;
            }

            outHelper = default(THelper);
            return false;
        }

        /// <summary>
        /// Finds for an appropriate helper, based on the assumption
        /// that only a one instance is registered in the context !
        /// </summary>
        /// <typeparam name="THelper">Type of helper to find.</typeparam>
        /// <returns>Helper found for given type.</returns>
        public THelper FindHelper<THelper>() where THelper : IHelper
        {
            this.TryFindHelper(out THelper result);
            return result;
        }

        /// <summary>
        /// Removes an appropriate helper.
        /// </summary>
        /// <param name="inHelper">Helper to remove.</param>
        /// <returns>Whether the operation succeeded or not.</returns>
        public bool RemoveHelper(IHelper inHelper)
        {
            bool found = false;
            foreach (var helper in this.helpers)
            {
                var h = helper.Value;

                if (h == null)
                {
                    continue;
                }

                if (h != inHelper)
                {
                    continue;
                }

                // Leaves the loop right after removing, because changing a Dictionary while
                // enumerating it would make the next MoveNext throw.
                found = this.helpers.Remove(helper.Key);
                break;
            }

            if (!found)
            {
                return false;
            }

            if (this.sortedHelpersCache == null)
            {
                return found;
            }

            // The cache keeps insertion order, so the helper is located by reference and only its
            // first occurrence is removed.
            for (int i = 0; i < this.sortedHelpersCache.Count; i++)
            {
                var h = this.sortedHelpersCache[i];

                if (h != inHelper)
                {
                    continue;
                }

                this.sortedHelpersCache.RemoveAt(i);
                break;
            }

            return found;
        }

        /// <summary>
        /// Gets an enumerable of default helpers.
        /// </summary>
        /// <returns>Enumerable of default helpers.</returns>
        private IEnumerable<IHelper> GetDefaultHelpersEnumerable()
        {
            yield return this.AssemblyHelper;
            yield return this.CryptoHelper;
            yield return this.DeviceClientInfosHelper;
            yield return this.DirectoryHelper;
            yield return this.FileHelper;
            yield return this.SerializationHelper;
            yield return this.ExpressionEvaluatorHelper;
            yield return this.WindowsClipboardHelper;
            yield return this.ApplicationActivationHelper;
        }

        /// <summary>
        /// Gets the email sender service of the current context.
        /// </summary>
        public IEmailSenderService EmailSenderService
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.emailSenderService == null) && (GetEmailSenderService != null))
                    {
                        this.emailSenderService = GetEmailSenderService();
                    }

                    return this.emailSenderService;
                }
            }
        }

        /// <summary>
        /// Gets the email receiver service of the current context.
        /// </summary>
        public IEmailReceiverService EmailReceiverService
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.emailReceiverService == null) && (GetEmailReceiverService != null))
                    {
                        this.emailReceiverService = GetEmailReceiverService();
                    }

                    return this.emailReceiverService;
                }
            }
        }
        
        /// <summary>
        /// Gets the updater service of the current context.
        /// </summary>
        public IUpdaterService UpdaterService
        {
            get 
            {
                lock (ThreadLock)
                {
                    if ((this.updaterService == null) && (GetUpdaterService != null))
                    {
                        this.updaterService = GetUpdaterService();
                    }

                    return this.updaterService;
                }
            }
        }

        /// <summary>
        /// Gets the log service of the current context.
        /// </summary>
        public ILogService LogService
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.logService == null) && (GetLogService != null))
                    {
                        this.logService = GetLogService();
                    }

                    return this.logService;
                }
            }
        }

        /// <summary>
        /// Gets the license service of the current context.
        /// </summary>
        public ILicenseService LicenseService
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.licenseService == null) && (GetLicenseService != null))
                    {
                        this.licenseService = GetLicenseService();
                    }

                    return this.licenseService;
                }
            }
        }

        /// <summary>
        /// Gets the license manager service of the current context.
        /// </summary>
        public ILicenseManagerService LicenseManagerService
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.licenseManagerService == null) && (GetLicenseManagerService != null))
                    {
                        this.licenseManagerService = GetLicenseManagerService();
                    }

                    return this.licenseManagerService;
                }
            }
        }

        /// <summary>
        /// Gets the acquisition service of the current context.
        /// </summary>
        public IAcquisitionService AcquisitionService
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.acquisitionService == null) && (GetAcquisitionService != null))
                    {
                        this.acquisitionService = GetAcquisitionService();
                    }

                    return this.acquisitionService;
                }
            }
        }

        /// <summary>
        /// Gets the member service of the current context.
        /// </summary>
        public IMemberService MemberService
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.memberService == null) && (GetMemberService != null))
                    {
                        this.memberService = GetMemberService();
                    }

                    return this.memberService;
                }
            }
        }

        /// <summary>
        /// Gets the analytics service of the current context.
        /// </summary>
        public IAnalyticsService AnalyticsService
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.analyticsService == null) && (GetAnalyticsService != null))
                    {
                        this.analyticsService = GetAnalyticsService();
                    }

                    return this.analyticsService;
                }
            }
        }

        /// <summary>
        /// Gets the notifications service of the current context.
        /// </summary>
        public INotificationsService NotificationsService
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.notificationsService == null) && (GetNotificationsService != null))
                    {
                        this.notificationsService = GetNotificationsService();
                    }

                    return this.notificationsService;
                }
            }
        }

        /// <summary>
        /// Gets the macro player service of the current context.
        /// </summary>
        public GalriVo.Base.Macros.IMacroPlayerService MacroPlayerService
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.macroPlayerService == null) && (GetMacroPlayerService != null))
                    {
                        this.macroPlayerService = GetMacroPlayerService();
                    }

                    return this.macroPlayerService;
                }
            }
        }

        /// <summary>
        /// Gets the macro recorder service of the current context.
        /// </summary>
        public GalriVo.Base.Macros.IMacroRecorderService MacroRecorderService
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.macroRecorderService == null) && (GetMacroRecorderService != null))
                    {
                        this.macroRecorderService = GetMacroRecorderService();
                    }

                    return this.macroRecorderService;
                }
            }
        }

        /// <summary>
        /// Gets the room service of the current context.
        /// </summary>
        public IRoomService RoomService
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.roomService == null) && (GetRoomService != null))
                    {
                        this.roomService = GetRoomService();
                    }

                    return this.roomService;
                }
            }
        }
        
        /// <summary>
        /// Gets the storages service of the current context.
        /// </summary>
        public IStoragesService StoragesService
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.storagesService == null) && (GetStoragesService != null))
                    {
                        this.storagesService = GetStoragesService();
                    }

                    return this.storagesService;
                }
            }
        }

        /// <summary>
        /// Gets the template documents service of the current context.
        /// </summary>
        public ITemplateDocumentsService TemplateDocumentsService
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.templateDocumentsService == null) && (GetTemplateDocumentsService != null))
                    {
                        this.templateDocumentsService = GetTemplateDocumentsService();
                    }

                    return this.templateDocumentsService;
                }
            }
        }

        /// <summary>
        /// Gets the default tolerances service of the current context.
        /// </summary>
        public IDefaultTolerancesService DefaultTolerancesService
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.defaultTolerancesService == null) && (GetDefaultTolerancesService != null))
                    {
                        this.defaultTolerancesService = GetDefaultTolerancesService();
                    }

                    return this.defaultTolerancesService;
                }
            }
        }
        
        /// <summary>
        /// Gets the keyword recognizer service of the current context.
        /// </summary>
        public IKeywordRecognizerService KeywordRecognizerService
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.keywordRecognizerService == null) && (GetKeywordRecognizerService != null))
                    {
                        this.keywordRecognizerService = GetKeywordRecognizerService();
                    }

                    return this.keywordRecognizerService;
                }
            }
        }

        /// <summary>
        /// Gets the XR Management service of the current context.
        /// </summary>
        public IXRManagementService XRManagementService
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.xrManagementService == null) && (GetXRManagementService != null))
                    {
                        this.xrManagementService = GetXRManagementService();
                    }

                    return this.xrManagementService;
                }
            }
        }


        /// <summary>
        /// Gets all services.
        /// </summary>
        public IEnumerable<GalriVo.Core.Services.IService> Services
        {
            get
            {
                // Built once. It holds registered services first and then every default service
                // whose getter returns non-null. The list is then sorted by
                // ServicePriorityComparer, and that sorted order is the order used by Run,
                // Shutdown, Dispose and the member-change notification.
                if (this.sortedServicesCache == null)
                {
                    this.sortedServicesCache = new List<GalriVo.Core.Services.IService>(20);

                    foreach (var service in this.services)
                    {
                        GalriVo.Core.Services.IService s = service.Value;

                        if (s == null)
                        {
                            continue;
                        }

                        this.sortedServicesCache.Add(s);
                    }

                    foreach (var service in this.GetDefaultServicesEnumerable())
                    {
                        if (service == null)
                        {
                            continue;
                        }

                        Type type = service.GetType();
                        // A registered service with the same runtime type as a default service
                        // makes this Add throw.
                        this.services.Add(type, service);

                        this.sortedServicesCache.Add(service);
                    }

                    this.sortedServicesCache.Sort(new ServicePriorityComparer());

                    // availableArgs is filled only here, so AvailableArgs returns null until
                    // Services has been enumerated once. Duplicate argument names across services
                    // collapse into one entry.
                    this.availableArgs = new HashSet<string>();
                    for (int i = 0; i < this.sortedServicesCache.Count; ++i)
                    {
                        GalriVo.Core.Services.IService service = this.sortedServicesCache[i];

                        foreach (string availableArg in service.AvailableArgs)
                        {
                            this.availableArgs.Add(availableArg);
                        }
                    }
                }

                return this.sortedServicesCache;
            }
        }
        
        /// <summary>
        /// Gets the available args of all services.
        /// </summary>
        public IEnumerable<string> AvailableArgs
        {
            get
            {
                return this.availableArgs;
            }
        }
        
        /// <summary>
        /// Adds an appropriate service.
        /// </summary>
        /// <param name="inService">Service to add.</param>
        /// <returns>Whether the operation succeeded or not.</returns>
        public bool AddService(GalriVo.Core.Services.IService inService)
        {
            lock (ThreadLock)
            {
                if (inService == null)
                {
                    return false;
                }

                // Registration closes once the Services cache exists; Run builds it, so services
                // must be added before Run.
                if (this.sortedServicesCache != null)
                {
                    return false;
                }

                Type type = inService.GetType();

                if (this.services.ContainsKey(type))
                {
                    return false;
                }

                this.services.Add(type, inService);
                return true;
            }
        }

        /// <summary>
        /// Tries to retrieve an appropriate service.
        /// </summary>
        /// <typeparam name="TService">Type of service to get.</typeparam>
        /// <param name="outService">Service found for given type or null otherwise.</param>
        /// <returns>Whether the operation could succeed or not.</returns>
        public bool TryGetService<TService>(out TService outService) where TService : GalriVo.Core.Services.IService
        {
            // Exact runtime-type lookup: an interface type finds nothing, so use TryFindService
            // for that.
            if (this.services.TryGetValue(typeof(TService), out GalriVo.Core.Services.IService service))
            {
                outService = (TService)service;
                return true;
            }

            outService = default(TService);
            return false;
        }

        /// <summary>
        /// Gets for an appropriate service.
        /// </summary>
        /// <typeparam name="TService">Type of service to get.</typeparam>
        /// <returns>Service found for given type or null otherwise.</returns>
        public TService GetService<TService>() where TService : GalriVo.Core.Services.IService
        {
            this.TryGetService(out TService result);
            return result;
        }

        /// <summary>
        /// Tries to get for an appropriate service, based on the assumption
        /// that only a one instance is registered in the context !
        /// </summary>
        /// <typeparam name="TService">Type of service to find.</typeparam>
        /// <param name="outService">Service found for given type.</param>
        /// <returns>Whether the operation succeeded or not.</returns>
        public bool TryFindService<TService>(out TService outService) where TService : GalriVo.Core.Services.IService
        {
            Type serviceType = typeof(TService);

            // Searches only the raw dictionary. Default services appear in it only after Services
            // has been enumerated once. With several matching services, the one returned follows
            // dictionary order.
            foreach (GalriVo.Core.Services.IService service in this.services.Values)
            {
                Type type = service.GetType();

                if (!type.ImplementsOrIsSubclassOf(serviceType))
                {
                    continue;
                }

                outService = (TService)service;
                return true;
            }

            outService = default(TService);
            return false;
        }

        /// <summary>
        /// Finds for an appropriate service, based on the assumption
        /// that only a one instance is registered in the context !
        /// </summary>
        /// <typeparam name="TService">Type of service to find.</typeparam>
        /// <returns>Service found for given type.</returns>
        public TService FindService<TService>() where TService : GalriVo.Core.Services.IService
        {
            this.TryFindService(out TService result);
            return result;
        }

        /// <summary>
        /// Gets a default services enumerable.
        /// </summary>
        /// <returns>Enumerable of default services.</returns>
        private IEnumerable<GalriVo.Core.Services.IService> GetDefaultServicesEnumerable()
        {
            // Each getter below lazily creates its service, so enumerating this list instantiates
            // every default service whose delegate is set. Null results are skipped, so an unset
            // delegate simply leaves that service out.
            if (this.NotificationsService != null)
            {
                yield return this.NotificationsService;
            }

            if (this.EmailSenderService != null)
            {
                yield return this.EmailSenderService;
            }

            if (this.EmailReceiverService != null)
            {
                yield return this.EmailReceiverService;
            }

            if (this.UpdaterService != null)
            {
                yield return this.UpdaterService;
            }

            if (this.LogService != null)
            {
                yield return this.LogService;
            }

            if (this.LicenseService != null)
            {
                yield return this.LicenseService;
            }

            if (this.LicenseManagerService != null)
            {
                yield return this.LicenseManagerService;
            }

            if (this.AcquisitionService != null)
            {
                yield return this.AcquisitionService;
            }

            if (this.MemberService != null)
            {
                yield return this.MemberService;
            }

            if (this.AnalyticsService != null)
            {
                yield return this.AnalyticsService;
            }

            if (this.MacroPlayerService != null)
            {
                yield return this.MacroPlayerService;
            }

            if (this.MacroRecorderService != null)
            {
                yield return this.MacroRecorderService;
            }

            if (this.RoomService != null)
            {
                yield return this.RoomService;
            }
            
            if (this.StoragesService != null)
            {
                yield return this.StoragesService;
            }

            if (this.TemplateDocumentsService != null)
            {
                yield return this.TemplateDocumentsService;
            }
            
            if (this.DefaultTolerancesService != null)
            {
                yield return this.DefaultTolerancesService;
            }

            if (this.KeywordRecognizerService != null)
            {
                yield return this.KeywordRecognizerService;
            }

            if (this.XRManagementService != null)
            {
                yield return this.XRManagementService;
            }
        }
        
        #endregion Accessors
    }

    public sealed partial class ApplicationContext
    {
        #region Message Boxes

        /// <summary>
        /// Displays a message box.
        /// </summary>
        /// <param name="inOwner">The owner of the message box.</param>
        /// <param name="inTitle">Title to display.</param>
        /// <param name="inText">Text content to display.</param>
        /// <param name="inMsgBoxButton">Available button of the message box.</param>
        /// <returns>The message box result.</returns>
        public static MsgBoxReturn MessageBox(object inOwner, string inTitle, string inText, MsgBoxButton inMsgBoxButton)
        {
            if (MsgBox == null)
            {
                // Without a host delegate, every message box reports Ok without showing anything,
                // so callers proceed as if the user had confirmed.
                return MsgBoxReturn.Ok;
            }

            MsgBoxParameters parameters = new MsgBoxParameters()
            {
                Title = inTitle,
                Text = inText,
                Button = inMsgBoxButton,
                Icon = MsgBoxIcon.None,
                DefaultButton = MsgBoxReturn.None,
                CustomTextFirstButton = null,
                CustomTextSecondButton = null,
                CustomTextThirdButton = null,
            };

            return MsgBox(inOwner, parameters);
        }

        /// <summary>
        /// Displays a message box with no default button.
        /// </summary>
        /// <param name="inOwner">The owner of the message box.</param>
        /// <param name="inTitle">Title to display.</param>
        /// <param name="inText">Text content to display.</param>
        /// <param name="inMsgBoxButton">Available button of the message box.</param>
        /// <param name="inMsgBoxIcon">Available icon of the message box.</param>
        /// <returns>The message box result.</returns>
        public static MsgBoxReturn MessageBox(object inOwner, string inTitle, string inText, MsgBoxButton inMsgBoxButton, MsgBoxIcon inMsgBoxIcon)
        {
            return MessageBox(inOwner, inTitle, inText, inMsgBoxButton, inMsgBoxIcon, MsgBoxReturn.None);
        }

        /// <summary>
        /// Displays a message box.
        /// </summary>
        /// <param name="inOwner">The owner of the message box.</param>
        /// <param name="inTitle">Title to display.</param>
        /// <param name="inText">Text content to display.</param>
        /// <param name="inMsgBoxButton">Available button of the message box.</param>
        /// <param name="inMsgBoxIcon">Available icon of the message box.</param>
        /// <param name="inDefaultMsgBoxReturn">Default button of the message box.</param>
        /// <returns>The message box result.</returns>
        public static MsgBoxReturn MessageBox(object inOwner, string inTitle, string inText, MsgBoxButton inMsgBoxButton, MsgBoxIcon inMsgBoxIcon, MsgBoxReturn inDefaultMsgBoxReturn)
        {
            // Positive stands for the box's positive button: Yes on Yes/No boxes, Ok on Ok boxes
            var positive = inMsgBoxButton == MsgBoxButton.YesNo || inMsgBoxButton == MsgBoxButton.YesNoCancel ? MsgBoxReturn.Yes : MsgBoxReturn.Ok;
            var askedPositive = inDefaultMsgBoxReturn == MsgBoxReturn.Positive;

            if (MsgBox == null)
            {
                return askedPositive ? MsgBoxReturn.Positive : MsgBoxReturn.Ok;
            }

            MsgBoxParameters parameters = new MsgBoxParameters()
            {
                Title = inTitle,
                Text = inText,
                Button = inMsgBoxButton,
                Icon = inMsgBoxIcon,
                DefaultButton = askedPositive ? positive : inDefaultMsgBoxReturn,
                CustomTextFirstButton = null,
                CustomTextSecondButton = null,
                CustomTextThirdButton = null,
            };

            var result = MsgBox(inOwner, parameters);
            return askedPositive && result == positive ? MsgBoxReturn.Positive : result;
        }

        /// <summary>
        /// Displays a message box.
        /// </summary>
        /// <param name="inOwner">The owner of the message box.</param>
        /// <param name="inParameters">Message box parameters to use.</param>
        /// <returns>The message box result.</returns>
        public static MsgBoxReturn MessageBox(object inOwner, MsgBoxParameters inParameters)
        {
            if (MsgBox == null)
            {
                return MsgBoxReturn.Ok;
            }

            return MsgBox(inOwner, inParameters);
        }

        #endregion Message Boxes
    }

    public sealed partial class ApplicationContext
    {
        #region Static Attributes

        /// <summary>
        /// Contains the default application domain name.
        /// </summary>
        public static readonly string DefaultApplicationDomain = "GalriVo";

        /// <summary>
        /// Define baseline for all software in the deploy domain. 
        /// </summary>
        public static readonly string DeployUriPattern = "http://{0}.{1}/{2}.application";

        /// <summary>
        /// Contains the unique instance of the Application Context.
        /// </summary>
        private static readonly ApplicationContext instance = new ApplicationContext();

        /// <summary>
        /// Represents the thread lock.
        /// </summary>
        private static readonly object ThreadLock = new object();

        #endregion Static Attributes
    }

    public sealed partial class ApplicationContext
    {
        #region Static Attributes

        /// <summary>
        /// Contains the lock on the get available cad file extension method.
        /// </summary>
        private static readonly object GetAvailableCadFileExtsThreadLock = new object();

        #endregion Static Attributes
    }

    public sealed partial class ApplicationContext
    {
        #region Accessors

        /// <summary>
        /// Gets the unique instance of the application context.
        /// </summary>
        public static ApplicationContext Current
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Gets the current members.
        /// </summary>
        public Data.IMemberData CurrentMember
        {
            get
            {
                // When a session manager exists, the local field is ignored for both reads and
                // writes.
                if (this.MemberSessionManager != null)
                {
                    return this.MemberSessionManager.Current.MemberData;
                }

                return this.currentMember;
            }

            set
            {
                // Compares against the getter, so with a session manager the comparison is against
                // the session's member data and not against the local field.
                if (object.Equals(value, this.CurrentMember))
                {
                    return;
                }

                if (this.MemberSessionManager != null)
                {
                    // The session manager stores the value produced by Convert, not the instance
                    // passed in. A later read of CurrentMember therefore returns that converted
                    // object.
                    this.MemberSessionManager.Current.MemberData = value != null ? value.Convert() : null;
                }
                else
                {
                    this.currentMember = value;
                }

                // Raised on every effective change, whether or not a session manager exists.
                // Services are told after the event handlers, and in Services order.
                this.OnCurrentMemberChanged(value);

                // Enumerating Services here builds the service cache if it is not built yet.
                // Setting the member before Run therefore closes service registration.
                foreach (var service in this.Services)
                {
                    service.OnChangeCurrentMember();
                }
            }
        }

        /// <summary>
        /// Gets the application version.
        /// </summary>
        public string ApplicationVersion
        {
            get
            {
                // Read without a lock. A null result from the delegate is not cached, so the
                // delegate is called again on the next read.
                if ((this.applicationVersion == null) && (GetApplicationVersion != null))
                {
                    this.applicationVersion = GetApplicationVersion();
                }

                return this.applicationVersion;
            }
        }

        /// <summary>
        /// Gets the available languages.
        /// </summary>
        public IEnumerable<Language> AvailableLanguages
        {
            get
            {
                // Not cached: every read calls the delegate again.
                if (GetAvailableLanguages == null)
                {
                    return null;
                }

                return GetAvailableLanguages();
            }
        }

        /// <summary>
        /// Gets or sets the roaming directory of the application context.
        /// </summary>
        public string RoamingDirectory
        {
            get
            {
                return this.roamingDirectory;
            }

            set
            {
                // Each setter raises PropertyChanged only on an actual change, judged by the
                // comparison used here. The string comparison differs between properties.
                if (string.Equals(value, this.roamingDirectory, StringComparison.CurrentCulture))
                {
                    return;
                }

                this.roamingDirectory = value;
                this.OnPropertyChanged("RoamingDirectory");
            }
        }

        /// <summary>
        /// Gets or sets the application domain of the application context.
        /// </summary>
        public string ApplicationDomain
        {
            get
            {
                return this.applicationDomain;
            }

            set
            {
                if (string.Equals(value, this.applicationDomain, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                this.applicationDomain = value;
                this.OnPropertyChanged("ApplicationDomain");
            }
        }

        /// <summary>
        /// Gets or sets the domain name of the application context.
        /// </summary>
        public string DomainName
        {
            get
            {
                return this.domainName;
            }

            set
            {
                if (string.Equals(value, this.domainName, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                // Stored lower-cased and compared without regard to case. Setting "ABC" while
                // "abc" is stored raises no event. A null value reaches ToLowerInvariant unless it
                // equals the current value.
                this.domainName = value.ToLowerInvariant();
                this.OnPropertyChanged("DomainName");
            }
        }

        /// <summary>
        /// Gets or sets the company name of the application context.
        /// </summary>
        public string CompanyName
        {
            get
            {
                return this.companyName;
            }

            set
            {
                if (string.Equals(value, this.companyName, StringComparison.CurrentCulture))
                {
                    return;
                }

                this.companyName = value;
                this.OnPropertyChanged("CompanyName");
            }
        }

        /// <summary>
        /// Gets or sets the product name of the application context.
        /// </summary>
        public string ProductName
        {
            get
            {
                return this.productName;
            }

            set
            {
                if (string.Equals(value, this.productName, StringComparison.CurrentCulture))
                {
                    return;
                }

                this.productName = value;
                this.OnPropertyChanged("ProductName");
            }
        }

        /// <summary>
        /// Gets or sets the short product name of the application context.
        /// </summary>
        public string ProductShortName
        {
            get
            {
                return this.productShortName;
            }

            set
            {
                if (string.Equals(value, this.productShortName, StringComparison.InvariantCulture))
                {
                    return;
                }

                this.productShortName = value;
                this.OnPropertyChanged("ProductShortName");
            }
        }

        /// <summary>
        /// Gets or sets the privacy policy link of the application context.
        /// </summary>
        public string PrivacyPolicyLink
        {
            get
            {
                return this.privacyPolicyLink;
            }

            set
            {
                if (string.Equals(value, this.privacyPolicyLink, StringComparison.CurrentCulture))
                {
                    return;
                }

                this.privacyPolicyLink = value;
                this.OnPropertyChanged("PrivacyPolicyLink");
            }
        }

        /// <summary>
        /// Gets or sets the terms of service link of the application context.
        /// </summary>
        public string TermsOfServiceLink
        {
            get
            {
                return this.termsOfServiceLink;
            }

            set
            {
                if (string.Equals(value, this.termsOfServiceLink, StringComparison.CurrentCulture))
                {
                    return;
                }

                this.termsOfServiceLink = value;
                this.OnPropertyChanged("TermsOfServiceLink");
            }
        }

        /// <summary>
        /// Gets or sets the executable name of the application context.
        /// </summary>
        public string ExecutableName
        {
            get
            {
                // Falls back to the product name when no executable name is set, so an empty value
                // works as "unset".
                if (string.IsNullOrEmpty(this.executableName))
                {
                    return this.productName;
                }

                return this.executableName;
            }

            set
            {
                if (string.Equals(value, this.executableName, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                this.executableName = value;
                this.OnPropertyChanged("ExecutableName");
            }
        }

        /// <summary>
        /// Gets or sets the settings directory name of the application context.
        /// </summary>
        public string SettingsDirectory
        {
            get
            {
                // When no directory is set, the path is built from the roaming directory, the
                // company name and the product name. For example, roaming "R", company "C" and
                // product "P" give "R\C\P" on Windows. The path follows later changes to those
                // three properties.
                if (string.IsNullOrEmpty(this.optionsDirectory))
                {
                    return System.IO.Path.Combine(this.roamingDirectory, this.companyName, this.productName);
                }

                return this.optionsDirectory;
            }

            set
            {
                if (string.Equals(value, this.optionsDirectory, StringComparison.Ordinal))
                {
                    return;
                }

                this.optionsDirectory = value;
                this.OnPropertyChanged("SettingsDirectory");
            }
        }
        
        /// <summary>
        /// Gets the application status (running) of the application context.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return this.isRunning;
            }
        }

        /// <summary>
        /// Gets the fact whether the main user interface is loaded.
        /// </summary>
        public bool UserInferfaceLoaded
        {
            get
            {
                return this.userInferfaceLoaded;
            }
        }

        /// <summary>
        /// Gets the fact whether the main menu is loaded.
        /// </summary>
        public bool MainMenuLoaded
        {
            get
            {
                return this.mainMenuLoaded;
            }
        }

        /// <summary>
        /// Gets or sets the fact that the context has ask to quit.
        /// </summary>
        public bool CanQuit
        {
            get
            {
                return this.canQuit;
            }

            set
            {
                // Raises both PropertyChanged("CanQuit") and CanQuitApplicationChanged, and only
                // when the value actually changes.
                if (value == this.canQuit)
                {
                    return;
                }

                this.canQuit = value;
                this.OnCanQuitApplicationChanged(value);
            }
        }

        /// <summary>
        /// Gets the command navigator of the current context.
        /// </summary>
        public ICommandNavigator CommandNavigator
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.commandNavigator == null) && (GetCommandNavigator != null))
                    {
                        this.commandNavigator = GetCommandNavigator();
                    }

                    if (this.commandNavigator == null)
                    {
                        this.commandNavigator = new CommandNavigator();
                    }

                    return this.commandNavigator;
                }
            }
        }

        /// <summary>
        /// Gets the object type resolver of the current context.
        /// </summary>
        public IObjectTypeResolver ObjectTypeResolver
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.objectTypeResolver == null) && (GetObjectTypeResolver != null))
                    {
                        this.objectTypeResolver = GetObjectTypeResolver();
                    }

                    return this.objectTypeResolver;
                }
            }
        }
        
        /// <summary>
        /// Gets the user interface manager of the current context.
        /// </summary>
        public IUserInterfaceManager UserInterfaceManager
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.userInterfaceManager == null) && (GetUserInterfaceManager != null))
                    {
                        this.userInterfaceManager = GetUserInterfaceManager();
                    }

                    return this.userInterfaceManager;
                }
            }
        }

        /// <summary>
        /// Gets the application appearance manager of the current context.
        /// </summary>
        public IApplicationAppearanceManager ApplicationAppearanceManager
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.applicationAppearanceManager == null) && (GetApplicationAppearanceManager != null))
                    {
                        this.applicationAppearanceManager = GetApplicationAppearanceManager();
                    }

                    return this.applicationAppearanceManager;
                }
            }
        }

        /// <summary>
        /// Gets the application presets manager of the current context.
        /// </summary>
        public IApplicationPresetsManager ApplicationPresetsManager
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.applicationPresetsManager == null) && (GetApplicationPresetsManager != null))
                    {
                        this.applicationPresetsManager = GetApplicationPresetsManager();
                    }

                    return this.applicationPresetsManager;
                }
            }
        }

        /// <summary>
        /// Gets the undo/redo manager of the current context.
        /// </summary>
        public IUndoRedoManager UndoRedoManager
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.undoRedoManager == null) && (GetUndoRedoManager != null))
                    {
                        this.undoRedoManager = GetUndoRedoManager();
                    }

                    return this.undoRedoManager;
                }
            }
        }

        /// <summary>
        /// Gets the plugin manager of the current context.
        /// </summary>
        public IPluginsManager PluginsManager
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.pluginsManager == null) && (GetPluginsManager != null))
                    {
                        this.pluginsManager = GetPluginsManager();
                    }

                    return this.pluginsManager;
                }
            }
        }

        /// <summary>
        /// Gets the splash screen manager of the current context.
        /// </summary>
        public ISplashScreenManager SplashScreenManager
        {
            get
            {
                lock (ThreadLock)
                {
                    // The manager is created only when the splash screen delegate is also set.
                    // Otherwise it stays null and Run shows no splash screen.
                    if ((this.splashScreenManager == null) && (GetSplashScreenManager != null) && (GetSplashScreen != null))
                    {
                        this.splashScreenManager = GetSplashScreenManager();
                    }

                    return this.splashScreenManager;
                }
            }
        }

        /// <summary>
        /// Gets the member session manager of the current context.
        /// </summary>
        public IMemberSessionManager MemberSessionManager
        {
            get
            {
                lock (ThreadLock)
                {
                    if ((this.memberSessionManager == null) && (GetMemberSessionManager != null))
                    {
                        this.memberSessionManager = GetMemberSessionManager();
                    }

                    return this.memberSessionManager;
                }
            }
        }
        
        /// <summary>
        /// Gets all assemblies known by the application context.
        /// </summary>
        public IEnumerable<Assembly> Assemblies
        {
            get
            {
                // With the default delegate, AssemblyHelper throws NotSupportedException, so
                // enumerating Assemblies requires GetAssemblyHelper to be set. Assemblies from the
                // helper come first, followed by those added through AddAssembly. An assembly
                // present in both is yielded twice.
                if (this.AssemblyHelper != null)
                {
                    var assemblies = this.AssemblyHelper.Assemblies;
                    for (int i = 0; i < assemblies.Length; i++)
                    {
                        yield return assemblies[i];
                    }
                }

                for (int i = 0; i < this.assemblies.Count; i++)
                {
                    yield return this.assemblies[i];
                }
            }
        }

        /// <summary>
        /// Adds an appropriate assembly to the known assemblies.
        /// </summary>
        /// <param name="inAssembly">Assembly to add.</param>
        public void AddAssembly(Assembly inAssembly)
        {
            if (inAssembly == null)
            {
                return;
            }

            // The linear check keeps each assembly in the list only once.
            if (this.assemblies.Contains(inAssembly))
            {
                return;
            }

            this.assemblies.Add(inAssembly);
        }
        
        /// <summary>
        /// Gets the type instances of all current known interfaces structures.
        /// </summary>
        public HashSet<Type> AllTypes
        {
            get
            {
                return this.allTypes;
            }
        }

        /// <summary>
        /// Adds an appropriate known object type to the known types.
        /// </summary>
        /// <typeparam name="TKnownObject">Type of known object to add.</typeparam>
        public void AddKnownObject<TKnownObject>() where TKnownObject : IKnownObject, new()
        {
            // Adding the same type twice has no effect, because allTypes is a set.
            this.allTypes.Add(typeof(TKnownObject));
        }

        /// <summary>
        /// Adds an appropriate command type to the known types.
        /// </summary>
        /// <typeparam name="TCommand">Type of command to add.</typeparam>
        public void AddCommand<TCommand>() where TCommand : class, Commands.ICommand, new()
        {
            this.allTypes.Add(typeof(TCommand));
        }

        /// <summary>
        /// Adds an appropriate options type to the known types.
        /// </summary>
        /// <typeparam name="TOptions">Type of options to add.</typeparam>
        public void AddOptions<TOptions>() where TOptions : class, IOptions, new()
        {
            this.allTypes.Add(typeof(TOptions));
        }
        
        /// <summary>
        /// Gets or sets the color (display) theme of the application context.
        /// </summary>
        public EnumUITheme ApplicationThemeColor
        {
            get
            {
                return this.applicationThemeColor;
            }

            set
            {
                if (this.applicationThemeColor == value)
                {
                    return;
                }

                this.applicationThemeColor = value;
                this.OnPropertyChanged("ApplicationThemeColor");
            }
        }
        
        #endregion Accessors
    }

    public sealed partial class ApplicationContext
    {
        #region Context Methods

        /// <summary>
        /// Launches the application.
        /// </summary>
        /// <param name="inPlatform">Platform the application runs on.</param>
        /// <param name="inUiEngine">User interface engine to use.</param>
        /// <returns>Whether the operation succeeded or not.</returns>
        public bool Run(PlatformType inPlatform, UiEngineType inUiEngine)
        {
            return this.Run(inPlatform, inUiEngine, null);
        }

        /// <summary>
        /// Launches the application.
        /// </summary>
        /// <param name="inPlatform">Platform the application runs on.</param>
        /// <param name="inUiEngine">User interface engine to use.</param>
        /// <param name="inArguments">Arguments to be used.</param>
        /// <returns>Whether the operation succeeded or not.</returns>
        public bool Run(PlatformType inPlatform, UiEngineType inUiEngine, string[] inArguments)
        {
            if (this.isRunning)
            {
                return true;
            }

            this.platform = inPlatform;
            this.uiEngine = inUiEngine;
            this.arguments = inArguments;

            bool errorOccurred = false;

            if (this.SplashScreenManager != null)
            {
                this.SplashScreenManager.Show();
            }

            if (this.PluginsManager != null)
            {
                this.PluginsManager.LoadAssemblies();
            }

            if (this.OptionsManager != null)
            {
                // Failures are collected with |= instead of returning early. Every later step
                // still runs, and the method reports only whether anything failed.
                errorOccurred |= !this.OptionsManager.Load();
                // The language is changed only after the options are loaded, because
                // ChangeCurrentLanguage reads the language from the general options.
                this.ChangeCurrentLanguage();
            }

            if (this.MemberSessionManager != null)
            {
                // The handler is detached in Shutdown through the field, not the property. The
                // subscription is only made when the manager exists at this point.
                this.MemberSessionManager.CurrentMemberChanged += this.MemberSessionManagerCurrentMemberChanged;
                errorOccurred |= !this.MemberSessionManager.Load();
            }

            // The first enumeration of Services builds and sorts the service cache. From this
            // point AddService returns false, so every service must be added before Run. Plugins
            // load just above, so anything that registers services must do so there or earlier.
            foreach (var service in this.Services)
            {
                errorOccurred |= !service.BeforeRun();
            }

            // With the default delegate, this getter throws NotSupportedException and Run stops
            // here. The host must assign GetUserInterfaceManager, and likewise the appearance and
            // presets delegates below, before calling Run.
            var userInterfaceManager = this.UserInterfaceManager;
            if (userInterfaceManager != null)
            {
                errorOccurred |= !userInterfaceManager.Load();
            }

            var applicationAppearanceManager = this.ApplicationAppearanceManager;
            if (applicationAppearanceManager != null)
            {
                errorOccurred |= !applicationAppearanceManager.Load();
            }

            var applicationPresetsManager = this.ApplicationPresetsManager;
            if (applicationPresetsManager != null)
            {
                errorOccurred |= !applicationPresetsManager.Load();
            }

            foreach (var service in this.Services)
            {
                errorOccurred |= !service.Run();
            }
            
            // The flag is set even when a step failed. A second Run then returns true at once and
            // does not retry the failed steps. The caller learns of a failure only from this
            // call's return value.
            this.isRunning = true;

            return !errorOccurred;
        }

        /// <summary>
        /// Notifies that the user interface is loaded.
        /// </summary>
        /// <returns>Whether the notification succeeded or not.</returns>
        public bool OnUserInferfaceLoaded()
        {
            if (this.userInferfaceLoaded)
            {
                return true;
            }

            bool errorOccurred = false;
            // Every service is notified even after one fails. The flag is set regardless, so a
            // repeat call returns true at once.
            foreach (var service in this.Services)
            {
                errorOccurred |= !service.UserInferfaceLoaded();
            }

            this.userInferfaceLoaded = true;

            return !errorOccurred;
        }

        /// <summary>
        /// Notifies that the main menu will load.
        /// </summary>
        /// <returns>Whether the operation succeeded or not.</returns>
        public bool BeforeLoadMainMenu()
        {
            if (this.mainMenuLoaded)
            {
                return true;
            }

            // The flag is set before the pending argument runs, so a call to OnActivated made from
            // inside Execute runs at once and is not deferred again.
            this.mainMenuLoaded = true;

            bool success = true;

            if (!string.IsNullOrEmpty(this.activationArgument))
            {
                IApplicationActivationHelper applicationActivationHelper = this.FindHelper<IApplicationActivationHelper>();

                // Returns false when the pending activation argument was executed, so the caller
                // can tell that activation took over the start. The pending argument is cleared in
                // every case, so it runs at most once.
                if (applicationActivationHelper != null && applicationActivationHelper.CanExecute(this.activationArgument) && applicationActivationHelper.Execute(this.activationArgument))
                {
                    success = false;
                }

                this.activationArgument = null;
            }

            return success;
        }

        /// <summary>
        /// Notifies that an external application has been activated.
        /// </summary>
        /// <param name="inArgument">Activation argument.</param>
        public void OnActivated(string inArgument)
        {
            LogHelper.Log("ApplicationContext.OnActivated", "Argument = " + inArgument);

            // Any argument still pending is dropped first, so only the latest activation is kept.
            // An empty argument just clears the pending one.
            this.activationArgument = null;

            if (string.IsNullOrEmpty(inArgument))
            {
                return;
            }

            // Before the main menu exists, the argument is stored and BeforeLoadMainMenu runs it
            // later.
            if (!this.mainMenuLoaded)
            {
                this.activationArgument = inArgument;
                return;
            }

            IApplicationActivationHelper applicationActivationHelper = this.FindHelper<IApplicationActivationHelper>();

            if (applicationActivationHelper != null && applicationActivationHelper.CanExecute(inArgument))
            {
                applicationActivationHelper.Execute(inArgument);
            }
        }

        /// <summary>
        /// Leaves the current context and saves the configurations.
        /// </summary>
        /// <returns>Whether the operation succeeded or not.</returns>
        public bool Leave()
        {
            // Saves without shutting the services down. The context stays running.
            if (!this.isRunning)
            {
                return true;
            }

            bool errorOccurred = false;

            errorOccurred |= !this.SaveConfigurations();

            return !errorOccurred;
        }

        /// <summary>
        /// Resumes the current context.
        /// </summary>
        /// <returns>Whether the operation succeeded or not.</returns>
        public bool Resume()
        {
            return true;
        }

        /// <summary>
        /// Shutdowns the current context and save options configuration.
        /// </summary>
        /// <returns>Whether the operation succeeded or not.</returns>
        public bool Shutdown()
        {
            if (!this.isRunning)
            {
                return true;
            }

            bool errorOccurred = false;

            // Services shut down before the configurations are saved, and a failing service does
            // not stop the remaining ones or the save.
            foreach (var service in this.Services)
            {
                errorOccurred |= !service.Shutdown();
            }

            if (this.memberSessionManager != null)
            {
                this.memberSessionManager.CurrentMemberChanged -= this.MemberSessionManagerCurrentMemberChanged;
            }

            // Save failures are combined with the service results. The flag is cleared either way,
            // so a second Shutdown returns true without doing anything.
            errorOccurred |= !this.SaveConfigurations();

            this.isRunning = false;

            return !errorOccurred;
        }

        /// <summary>
        /// Saves current configurations.
        /// </summary>
        /// <returns>Whether the operation succeeded or not.</returns>
        private bool SaveConfigurations()
        {
            bool errorOccurred = false;

            // Uses the fields instead of the lazy properties, so only managers that were actually
            // created get saved. This also avoids creating a manager, or hitting a throwing
            // default delegate, during shutdown.
            if (this.userInterfaceManager != null)
            {
                errorOccurred |= !this.userInterfaceManager.Save();
            }

            if (this.applicationAppearanceManager != null)
            {
                errorOccurred |= !this.applicationAppearanceManager.Save();
            }

            if (this.applicationPresetsManager != null)
            {
                errorOccurred |= !this.applicationPresetsManager.Save();
            }

            if (this.memberSessionManager != null)
            {
                errorOccurred |= !this.memberSessionManager.Save();
            }

            if (this.optionsManager != null)
            {
                errorOccurred |= !this.optionsManager.Save();
            }

            return !errorOccurred;
        }

        /// <summary>
        /// Stops the application gracefully.
        /// Note: You must use Dispatcher.Invoke when call this.
        /// </summary>
        /// <param name="inRestart">Whether to restart software.</param>
        /// <param name="inUpdaterService">Updater service to use.</param>
        public CommandReturns QuitApplication(bool inRestart, IUpdaterService inUpdaterService)
        {
            if (BeforeQuitApplication != null)
            {
                // A false return from the host cancels the quit before anything is shut down.
                if (!BeforeQuitApplication())
                {
                    return CommandReturns.Cancel;
                }
            }

            // The result of Shutdown is not used. The quit continues even when saving or a service
            // shutdown failed.
            this.Shutdown();

            // Update is asked to uninstall the executable only when the updater advertises
            // UninstallExe. When that update succeeds with UninstallExe available,
            // AfterQuitApplication is skipped and the updater is left to handle the exit.
            if (inUpdaterService != null && inUpdaterService.Update(inUpdaterService.Capabilities.Contains(UpdaterServiceCapabilities.UninstallExe)).IsOk() && inUpdaterService.Capabilities.Contains(UpdaterServiceCapabilities.UninstallExe))
            {
                return CommandReturns.Ok;
            }

            if (AfterQuitApplication != null)
            {
                AfterQuitApplication(inRestart);
            }

            return CommandReturns.Ok;
        }

        /// <summary>
        /// Gets the type of the element that contains the fullname.
        /// </summary>
        /// <param name="inFullName">Full name to check.</param>
        /// <returns>The type retrieved or null in case of null full name, or not found types or environment error.</returns>
        public Type GetType(string inFullName)
        {
            Type result;

            // Only found types are cached. A name that fails to resolve is looked up in the
            // assemblies again on every call.
            if (this.typeByFullName.TryGetValue(inFullName, out result))
            {
                return result;
            }

            // Searches only the assemblies whose names match MyAssemblyPrefixesNames, so types
            // from other assemblies resolve to null.
            result = GalriVo.Base.Extensions.TypeExtensions.GetTypeInAssemblies(inFullName, GalriVo.Base.Extensions.TypeExtensions.MyAssemblyPrefixesNames);

            if (result == null)
            {
                return null;
            }

            this.typeByFullName.Add(inFullName, result);
            return result;
        }

        /// <summary>
        /// Gets all types in current assemblies, based on the assumption that we are only interested with our assemblies !
        /// Be aware that enumerating all of them might take long memory time and might slow down your application.
        /// </summary>
        /// <returns>Set of types found in assemblies or empty otherwise.</returns>
        public HashSet<Type> GetAllTypeInAssemblies()
        {
            return GalriVo.Base.Extensions.TypeExtensions.GetAllTypeInAssemblies(GalriVo.Base.Extensions.TypeExtensions.MyAssemblyPrefixesNames);
        }

        #endregion Context Methods

        #region Themes

        /// <summary>
        /// Gets the theme associated icon color.
        /// </summary>
        /// <returns>The color to use.</returns>
        public string GetApplicationThemeIconColorString()
        {
            // Falls back to "white" for a theme that has no entry in the map.
            if (ApplicationThemeIconColorStrings.TryGetValue(this.applicationThemeColor, out string result))
            {
                return result;
            }

            return "white";
        }

        #endregion Themes

        #region FileExts

        /// <summary>
        /// Gets the available file extensions restricted to available file reader associated.
        /// </summary>
        /// <param name="inFileExtTypesToSkip">Files extensions types to skip.</param>
        /// <param name="inFileExtTypesToKeep">Files extensions types to keep.</param>
        /// <returns>The available file extensions or empty otherwise.</returns>
        public string[] GetAvailableFileExts(FileExtType[] inFileExtTypesToSkip, FileExtType[] inFileExtTypesToKeep)
        {
            List<FileExt> availableFileExtTypes = this.GetAvailableFileExtTypes(inFileExtTypesToSkip, inFileExtTypesToKeep);

            List<string> result = new List<string>(availableFileExtTypes.Count);
            for (int i = 0; i < availableFileExtTypes.Count; ++i)
            {
                FileExt fileExtType = availableFileExtTypes[i];

                // Removes duplicates without regard to case and keeps the first occurrence. For
                // example, ".mp4" listed under three types, or ".STL" next to ".stl", yields one
                // entry.
                if (result.Contains(fileExtType.Ext, System.StringComparer.OrdinalIgnoreCase))
                {
                    continue;
                }

                result.Add(fileExtType.Ext);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Gets the available file extensions restricted to available file reader associated.
        /// </summary>
        /// <param name="inFileExtTypesToSkip">Files extensions types to skip.</param>
        /// <param name="inFileExtTypesToKeep">Files extensions types to keep.</param>
        /// <returns>The available file extensions with types or empty otherwise.</returns>
        public List<FileExt> GetAvailableFileExtTypes(FileExtType[] inFileExtTypesToSkip, FileExtType[] inFileExtTypesToKeep)
        {
            List<IFileReader> fileReaders = this.FileReaderFactory.GetAllFileReaders();

            List<FileExt> result = new List<FileExt>(fileReaders.Count * 2);
            for (int i = 0; i < fileReaders.Count; ++i)
            {
                IFileReader reader = fileReaders[i];

                PlatformType[] excludePlatforms = reader.ExcludePlatforms;

                //
                // Excluding platform
                //
                if (excludePlatforms != null)
                {
                    bool excluded = false;

                    for (int j = 0; j < excludePlatforms.Length; ++j)
                    {
                        if (excludePlatforms[j] == this.platform)
                        {
                            excluded = true;
                            break;
                        }
                    }

                    if (excluded)
                    {
                        continue;
                    }
                }

                //
                // License check
                //
                if (this.LicenseService.Check(this.ProductName, this.DeviceClientInfosHelper.Id, reader.SoftwareFeature))
                {
                    FileExt[] fileExts = reader.FileExtensions;
                    result.AddRange(reader.FileExtensions);
                }
            }

            // These fixed entries are always offered, whatever readers exist. The same extension
            // may appear with several types, as ".mp4" does three times, so type filters can keep
            // it under one type and drop it under another.
            result.Add(new FileExt(".lic", FileExtType.License));
            result.Add(new FileExt(".pdf", FileExtType.Document));
            result.Add(new FileExt(".png", FileExtType.Image));
            result.Add(new FileExt(".jpg", FileExtType.Image));
            result.Add(new FileExt(".jpeg", FileExtType.Image));
            result.Add(new FileExt(".bmp", FileExtType.Image));
            result.Add(new FileExt(".mp4", FileExtType.VideoMaterial));
            result.Add(new FileExt(".mp4", FileExtType.VideoManual));
            result.Add(new FileExt(".mp4", FileExtType.VideoTutorial));
            result.Add(new FileExt(".mat", FileExtType.Texture));
            result.Add(new FileExt(".sbsar", FileExtType.Substance));
            result.Add(new FileExt(".html", FileExtType.Slide));
            result.Add(new FileExt(".mp3", FileExtType.Music));
            result.Add(new FileExt(".wav", FileExtType.Music));

            // A non-empty keep list takes precedence and the skip list is then ignored. An empty
            // keep array counts as no filter, so the skip list applies.
            if (inFileExtTypesToKeep != null && inFileExtTypesToKeep.Length > 0)
            {
                // Iterates backwards so RemoveAt does not shift the entries still to be visited.
                for (int i = result.Count - 1; i >= 0; --i)
                {
                    if (inFileExtTypesToKeep.Contains(result[i].ExtType))
                    {
                        continue;
                    }

                    result.RemoveAt(i);
                }

                return result;
            }

            if (inFileExtTypesToSkip != null)
            {
                for (int i = result.Count - 1; i >= 0; --i)
                {
                    if (!inFileExtTypesToSkip.Contains(result[i].ExtType))
                    {
                        continue;
                    }

                    result.RemoveAt(i);
                }

                return result;
            }

            return result;
        }

        /// <summary>
        /// Gets the available known cad file extensions.
        /// </summary>
        /// <returns>Availables cad file extensions or empty.</returns>
        public string[] GetAvailableCadFileExts()
        {
            // A separate lock from ThreadLock. FileReaderFactory and the helper getters used below
            // take ThreadLock themselves while this lock is held.
            lock (GetAvailableCadFileExtsThreadLock)
            {
                // Computed once per context and then reused. Later changes to the platform, the
                // license state or the registered readers are not reflected.
                if (this.availableCadFileExts != null)
                {
                    return this.availableCadFileExts;
                }

                List<IFileReader> fileReaders = this.FileReaderFactory.GetAllFileReaders();

                List<string> result = new List<string>(fileReaders.Count * 2);
                for (int i = 0; i < fileReaders.Count; ++i)
                {
                    IFileReader reader = fileReaders[i];

                    PlatformType[] excludePlatforms = reader.ExcludePlatforms;

                    //
                    // Excluding platform
                    //
                    if (excludePlatforms != null)
                    {
                        bool excluded = false;

                        for (int j = 0; j < excludePlatforms.Length; ++j)
                        {
                            if (excludePlatforms[j] == this.platform)
                            {
                                excluded = true;
                                break;
                            }
                        }

                        if (excluded)
                        {
                            continue;
                        }
                    }

                    //
                    // License check
                    //
                    if (!this.LicenseService.Check(this.ProductName, this.DeviceClientInfosHelper.Id, reader.SoftwareFeature))
                    {
                        continue;
                    }

                    FileExt[] exts = reader.FileExtensions;
                    result.Capacity += exts.Length;

                    for (int j = 0; j < exts.Length; ++j)
                    {
                        FileExt ext = exts[j];

                        // Only extensions of type Cad are kept, and duplicates across readers are
                        // not removed.
                        if (ext.ExtType != FileExtType.Cad)
                        {
                            continue;
                        }

                        result.Add(ext.Ext);
                    }
                }

                this.availableCadFileExts = result.ToArray();
                return this.availableCadFileExts;
            }
        }

        #endregion FileExts

        #region User

        /// <summary>
        /// Gets the user name of the current member, or the system one by default.
        /// </summary>
        /// <param name="outIsSystemUserName">Whether the returned name is a the system one.</param>
        /// <returns>The user name to use.</returns>
        public string GetUserName(out bool outIsSystemUserName)
        {
            // OptionsManager is used without a null check, so a null options manager makes this
            // line throw.
            ApplicationGeneralOptions generalOptions = this.OptionsManager.Get<ApplicationGeneralOptions>();
            if (generalOptions != null && !string.IsNullOrEmpty(generalOptions.User))
            {
                outIsSystemUserName = false;
                return generalOptions.User;
            }

            outIsSystemUserName = true;
            // Falls back to the device user name when the options hold no user. The out flag lets
            // callers tell the two sources apart.
            return Current.DeviceClientInfosHelper.UserName;
        }

        #endregion User

        #region Scale

        /// <summary>
        /// Gets the display scale.
        /// </summary>
        /// <returns>The display scale.</returns>
        public Scale GetScale()
        {
            ApplicationGeneralOptions generalOptions = this.OptionsManager.Get<ApplicationGeneralOptions>();

            if (generalOptions == null)
            {
                // Defaults to one hundred percent when no general options are available.
                return Scale.HundredPercent;
            }

            return generalOptions.CurrentScale;
        }

        #endregion Scale
    }

    public sealed partial class ApplicationContext
    {
        #region IDisposable

        /// <summary>
        /// Disposes the application context.
        /// </summary>
        public void Close()
        {
            this.Dispose();
        }

        /// <summary>
        /// Disposes the application context.
        /// </summary>
        public void Dispose()
        {
            // Enumerating Services builds the cache first if needed, so disposing creates any
            // default service that had not been created yet and then disposes it.
            foreach (var service in Services)
            {
                service.Dispose();
            }
        }

        #endregion IDisposable
    }

    public sealed partial class ApplicationContext
    {
        #region Context

        /// <summary>
        /// Gets the container of all known objects.
        /// </summary>
        public object Context
        {
            get
            {
                return this.contextDictionary;
            }
        }

        /// <summary>
        /// Gets the number of elements contained in the active environment.
        /// </summary>
        /// <returns>The number of target elements contained in the active environment.</returns>
        public int ContextCount()
        {
            return this.contextDictionary.Count;
        }

        /// <summary>
        /// Gets the element that has the specified key in the active environment.
        /// </summary>
        /// <typeparam name="T">Type of target element.</typeparam>
        /// <param name="inKey">The key of the element to get.</param>
        /// <returns>The target element that has the specified key or null by default.</returns>
        public T ContextGet<T>(string inKey)
        {
            return this.contextDictionary.Get<T>(inKey);
        }

        /// <summary>
        /// Finds the element that has the specified type in the active environment.
        /// This method will use the type element as key.
        /// Note: This method might be slow based on your search parameters.
        /// </summary>
        /// <typeparam name="T">Type of target element.</typeparam>
        /// <returns>The target element that has the specified type or null by default.</returns>
        public T ContextFind<T>()
        {
            return this.contextDictionary.Find<T>();
        }

        /// <summary>
        /// Adds an element with the specified value and key into the active environment.
        /// Also note that if you might use IDisposable element, you must take in account
        /// the life time of the container. Indeed, all IDisposable element contained
        /// must be disposed at the end of free function of this context.
        /// </summary>
        /// <param name="inKey">The key of the element to add.</param>
        /// <param name="inObject">The value of the element to add.</param>
        public void ContextAdd(string inKey, object inObject)
        {
            // The context dictionary does not dispose what it holds. The owner of a disposable
            // element must dispose it.
            this.contextDictionary.Add(inKey, inObject);
        }

        /// <summary>
        /// Removes the element with the specified key from the active environment.
        /// Note: If you are using lazy objects (Lazy&lt;T&gt;), you must inObject as object so that it
        /// will remain an object instead of an instance of Lazy&lt;T&gt;. The dictionary will resolve Lazy&lt;T&gt;
        /// automatically for you.
        /// </summary>
        /// <param name="inKey">The key of the element to remove.</param>
        /// <param name="inObject">The object to remove.</param>
        public void ContextRemove(string inKey, object inObject)
        {
            this.contextDictionary.Remove(inKey, inObject);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return this.contextDictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion Context
    }

    public sealed partial class ApplicationContext
    {
        #region QuitApplication Events

        /// <summary>
        /// Occurs when the current application may quit.
        /// </summary>
        public event CanQuitApplicationChangedEventHandler CanQuitApplicationChanged;

        /// <summary>
        /// Notifies that the current application may quit.
        /// </summary>
        private void OnCanQuitApplicationChanged(bool inCanQuit = true)
        {
            this.OnPropertyChanged("CanQuit");
            // Events use the singleton as the sender; since there is only one instance, that is
            // the same object as this.
            this.CanQuitApplicationChanged?.Invoke(ApplicationContext.Current, new CanQuitApplicationChangedEventArgs(inCanQuit));
        }

        #endregion QuitApplication Events
    }

    public sealed partial class ApplicationContext
    {
        #region CurrentMemberChanged Events

        /// <summary>
        /// Occurs when the current member has changed.
        /// </summary>
        public event CurrentMemberChangedEventHandler CurrentMemberChanged;

        /// <summary>
        /// Notifies that the current member has changed.
        /// </summary>
        private void OnCurrentMemberChanged(Data.IMemberData inMemberData)
        {
            this.OnPropertyChanged("CurrentMember");
            this.CurrentMemberChanged?.Invoke(ApplicationContext.Current, new CurrentMemberChangedEventArgs(inMemberData));
        }

        /// <summary>
        /// Occurs when the current member of the member session manager has changed.
        /// </summary>
        private void MemberSessionManagerCurrentMemberChanged(object sender, CurrentMemberChangedEventArgs e)
        {
            // Forwards session changes without going through the CurrentMember setter, so services
            // are not notified a second time through OnChangeCurrentMember.
            this.OnCurrentMemberChanged(e.CurrentMember);
        }

        #endregion CurrentMemberChanged Events
    }

    public sealed partial class ApplicationContext
    {
        #region INotifyPropertyChanged

        /// <summary>
        /// Occurs when a property has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies that a property has changed.
        /// </summary>
        /// <param name="inPropertyName">Name of property that has changed.</param>
        private void OnPropertyChanged(string inPropertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(inPropertyName));
        }

        #endregion INotifyPropertyChanged
    }
}
