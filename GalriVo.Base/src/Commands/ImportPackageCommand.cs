/*
 * Imports a package file into a chosen folder on a background task. When the package names a main
 * file, it also leaves in the context a parameter for opening that file. The input is an
 * ImportPackageCommandParameters carrying both PackageFile and ImportDirectory. CanExecute checks
 * both, and InvokeAsync checks them again before reading. The file is read through the
 * application's storage service with the task's cancellation token and progress reporter, and the
 * stream stays open only for the import. InvokeAfterAsync passes the Ok or Error result through,
 * and opening the main file is left to whoever reads the context's Result.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Types;
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace GalriVo.Base.Commands
{
  /// <summary>
  /// Command to import a rctpkg package.
  /// </summary>
  public sealed class ImportPackageCommand : AsyncCommand<CommandReturns>
  {
    #region Public Methods

    /// <see cref="IDisplayable.Title"/>
    public override string Title
    { get { return Properties.Resources.Command_ImportPackageCommand_Title; } }

    /// <see cref="IDisplayable.ToolTip"/>
    public override string ToolTip
    { get { return Properties.Resources.Command_ImportPackageCommand_Tooltip; } }

    /// <see cref="IDisplayable.ImageResourceName"/>
    public override string ImageResourceName
    { get { return "GalriVo.Base.Images.import.rctpkg"; } }

    /// <see cref="IDisplayable.ResourceAssembly"/>
    public override Assembly ResourceAssembly
    { get { return typeof(Properties.Resources).GetTypeInfo().Assembly; } }
    #endregion Public Methods

    #region Constructors

    /// <summary>
    /// Default constructor.
    /// </summary>
    public ImportPackageCommand() : base(typeof(ImportPackageCommand).FullName, "Command_Category_Sytem") { }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="inImportPackageCommand">Command to copy.</param>
    public ImportPackageCommand(ImportPackageCommand inImportPackageCommand) : base(inImportPackageCommand) { }
    #endregion Constructors

    #region Overrided Methods

    /// <see cref="Command.CanExecute(object)"/>
    public override bool CanExecute(object inParameter)
    {
      // A null parameter or any other type disables the command before the base checks run.
      ImportPackageCommandParameters parameters = inParameter as ImportPackageCommandParameters;
      if (parameters == null)
      {
        return false;
      }

      Storages.IStorageFile packageFile = parameters.PackageFile;
      if (packageFile == null)
      {
        return false;
      }

      // Both the package file and the target folder are required; missing either one disables the
      // command.
      Storages.IStorageFolder importDirectory = parameters.ImportDirectory;
      if (importDirectory == null)
      {
        return false;
      }
      return base.CanExecute(inParameter);
    }

    /// <see cref="AsyncCommand.InvokeBeforeAsync(ICommandContext)"/>
    protected override CommandReturns InvokeBeforeAsync(ICommandContext inContext)
    {
      // No preparation is needed; Ok lets InternalExecute create and start the task.
      return CommandReturns.Ok;
    }

    /// <see cref="AsyncCommand.InvokeAsync(ICommandContext, CancellationToken, IProgress{ProgressValue})"/>
    protected override CommandReturns InvokeAsync(ICommandContext inContext, CancellationToken inCancellationToken, IProgress<GalriVo.Core.Types.ProgressValue> inProgress)
    {
      // On the task the same checks are repeated, and each failure becomes an Error result rather
      // than an exception.
      ImportPackageCommandParameters parameters = inContext.Parameter as ImportPackageCommandParameters;
      if (parameters == null)
      {
        return CommandReturns.Error;
      }

      Storages.IStorageFile packageFile = parameters.PackageFile;
      if (packageFile == null)
      {
        return CommandReturns.Error;
      }

      Storages.IStorageFolder importDirectory = parameters.ImportDirectory;
      if (importDirectory == null)
      {
        return CommandReturns.Error;
      }
      // If the application context exposes no storage service, the method returns Error instead of
      // failing on a null reference.
      Storages.IStoragesService storagesService = ApplicationContext.Current.StoragesService;
      if (storagesService == null)
      {
        return CommandReturns.Error;
      }
      bool success = false;

      // ReadFile receives the task's token and progress reporter, and the using block disposes the
      // stream after Import and the Result setup, including when Import throws.
      using (System.IO.Stream stream = storagesService.ReadFile(packageFile, inCancellationToken, inProgress))
      {
        // The package is read from the stream, and Import writes its contents into
        // importDirectory, also receiving the context.
        Package package = new Package(stream);
        success = package.Import(importDirectory, inContext);
        // Result is set only when the import succeeded and the package names a main file;
        // otherwise it is left untouched.
        if (success &&
            string.IsNullOrEmpty(package.MainFile) == false)
        {
          // The main file is always wrapped as a local-disk file under the
          // LocalDiskStorageConnector identifier, whatever storage the package was read from.
          Storages.LocalDiskStorageFile mainFile = new Storages.LocalDiskStorageFile(Storages.LocalDiskStorageConnector.Identifier, package.MainFile);
          // The open parameter carries the context's view, message box and open-file-dialog
          // presenters along with the main file.
          OpenFileFromStorageCommandParameter openCommandParameters = new OpenFileFromStorageCommandParameter(mainFile)
          {
            ViewPresenter = inContext.ViewPresenter,
            MessageBoxPresenter = inContext.MessageBoxPresenter,
            OpenFileDialogPresenter = inContext.OpenFileDialogPresenter
          };
          inContext.Result = openCommandParameters;
        }
      }
      // success is still false here if Import failed, and by this point the stream is already
      // disposed.
      if (!success)
      {
        return CommandReturns.Error;
      }
      return CommandReturns.Ok;
    }

    /// <see cref="AsyncCommand.InvokeAfterAsync(ICommandContext, CommandReturns)"/>
    protected override Task<CommandReturns> InvokeAfterAsync(ICommandContext inContext, CommandReturns inResultAsync)
    {
      // The task result passes through unchanged and is combined with the context's BeforeInvoke
      // result in ContinueAsync.
      return Task.FromResult(inResultAsync);
    }
    #endregion Overrided Methods

    #region Private Methods

    /// <see cref="Command.GetSoftwareFeature()"/>
    protected override string GetSoftwareFeature()
    {
      return "System";
    }
    #endregion Private Methods

    #region Class Members

    /// <see cref="Command.Options"/>
    public override CommandOptions Options
    {
      get
      {
        // These Options leave out SupportMultipleAsyncTasks, so a second import is refused while
        // one task is still listed.
        return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation | CommandOptions.DoNotSupportAcceptReject;
      }
    }
    #endregion Class Members
  }
}
