/*
 * Exports the current document as a package to a caller-chosen file, using the AsyncCommand task
 * machinery. CanExecute requires an open current document and an IStorageFile destination, then
 * defers to AsyncCommand.CanExecute. That base check also blocks a second run while an earlier
 * task is still listed, because these Options leave out SupportMultipleAsyncTasks.
 * InvokeBeforeAsync only returns Ok, InvokeAsync does the export on the task, and InvokeAfterAsync
 * hands the task's result back to ContinueAsync. ContinueAsync combines that result with the
 * context's BeforeInvoke result.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Types;
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace GalriVo.Base.Commands
{
  /// <summary>
  /// Command to export a rctpkg package.
  /// </summary>
  public sealed class ExportPackageCommand : AsyncCommand<CommandReturns>
  {
    #region Public Methods

    /// <see cref="IDisplayable.Title"/>
    public override string Title
    { get { return Properties.Resources.Command_ExportPackageCommand_Title; } }

    /// <see cref="IDisplayable.ToolTip"/>
    public override string ToolTip
    { get { return Properties.Resources.Command_ExportPackageCommand_Tooltip; } }

    /// <see cref="IDisplayable.ImageResourceName"/>
    public override string ImageResourceName
    { get { return "GalriVo.Base.Images.export.rctpkg"; } }

    /// <see cref="IDisplayable.ResourceAssembly"/>
    public override Assembly ResourceAssembly
    { get { return typeof(Properties.Resources).GetTypeInfo().Assembly; } }
    #endregion Public Methods

    #region Constructors

    /// <summary>
    /// Default constructor.
    /// </summary>
    public ExportPackageCommand() : base(typeof(ExportPackageCommand).FullName, "Command_Category_Sytem") { }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="inExportPackageCommand">Command to copy.</param>
    public ExportPackageCommand(ExportPackageCommand inExportPackageCommand) : base(inExportPackageCommand) { }
    #endregion Constructors

    #region Overrided Methods

    /// <see cref="Command.CanExecute(object)"/>
    public override bool CanExecute(object inParameter)
    {
      // The document comes from the global store at check time; the task reads it again when it
      // runs.
      Documents.IDocument doc = DocumentsStore.Current.CurrentDocument;
      if (doc == null)
      {
        return false;
      }

      // The parameter is the export destination, and any other type disables the command.
      Storages.IStorageFile outStorageFile = inParameter as Storages.IStorageFile;
      if (outStorageFile == null)
      {
        return false;
      }
      return base.CanExecute(inParameter);
    }

    /// <see cref="AsyncCommand.InvokeBeforeAsync(ICommandContext)"/>
    protected override CommandReturns InvokeBeforeAsync(ICommandContext inContext)
    {
      // No preparation is needed; returning Ok lets InternalExecute create, register and start the
      // task.
      return CommandReturns.Ok;
    }

    /// <see cref="AsyncCommand.InvokeAsync(ICommandContext, CancellationToken, IProgress{ProgressValue})"/>
    protected override CommandReturns InvokeAsync(ICommandContext inContext, CancellationToken inCancellationToken, IProgress<GalriVo.Core.Types.ProgressValue> inProgress)
    {
      // This runs inside the task, and each Error below becomes the task's result rather than an
      // exception.
      Documents.IDocument doc = DocumentsStore.Current.CurrentDocument;
      if (doc == null)
      {
        return CommandReturns.Error;
      }

      Storages.IStorageFile outStorageFile = inContext.Parameter as Storages.IStorageFile;
      if (outStorageFile == null)
      {
        return CommandReturns.Error;
      }
      // The destination is resolved to an absolute path before it is handed to the package.
      string outFilePath = Path.GetFullPath(outStorageFile.Path);
      if (string.IsNullOrEmpty(outFilePath))
      {
        return CommandReturns.Error;
      }
      // The package is built from the document object, and Export signals failure by returning
      // false, which maps to Error.
      Package package = new Package(doc);

      bool success = package.Export(outFilePath);
      if (!success)
      {
        return CommandReturns.Error;
      }

      return CommandReturns.Ok;
    }

    /// <see cref="AsyncCommand.InvokeAfterAsync(ICommandContext, CommandReturns)"/>
    protected override Task<CommandReturns> InvokeAfterAsync(ICommandContext inContext, CommandReturns inResultAsync)
    {
      // The task result passes through unchanged; ContinueAsync then ORs it with the context's
      // BeforeInvoke result.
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
        // With undo/redo disabled, ContinueAsync starts no undo sequence for this export.
        return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation | CommandOptions.DoNotSupportAcceptReject;
      }
    }
    #endregion Class Members
  }
}
