using GalriVo.Base.Context;
using GalriVo.Base.Licenses;
using GalriVo.Base.UndoRedo;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace GalriVo.Base.Commands
{
  /// <summary>
  /// Command that can executes several tasks asynchronously.
  /// </summary>
  /// <typeparam name="TResultAsync">Result of the asynchrous method</typeparam>
  public abstract class AsyncCommand<TResultAsync> : Command, IAsyncCommand, IEquatable<AsyncCommand<TResultAsync>>
  {
    #region Members

    /// <summary>
    /// List of the running tasks.
    /// </summary>
    protected List<AsyncCommandTask<TResultAsync>> asyncTasks;
    #endregion Members

    #region Accessors

    /// <summary>
    /// List of the running tasks.
    /// </summary>
    protected List<AsyncCommandTask<TResultAsync>> AsyncTasks
    {
      get
      {
        return asyncTasks;
      }
      set
      {
        asyncTasks = value;
        OnPropertyChanged(nameof(AsyncTasks));
      }
    }

    IEnumerable<IAsyncCommandTask> IAsyncCommand.AsyncTasks
    {
      get
      {
        return asyncTasks;
      }
    }
    #endregion Accessors

    #region Constructors

    /// <summary>
    /// Constructor.
    /// Generates a command identifier.
    /// </summary>
    protected AsyncCommand()
        : base()
    {
      asyncTasks = new List<AsyncCommandTask<TResultAsync>>(10);
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="inIdentifier">Command identifier</param>
    /// <param name="inCategory">Command category</param>
    protected AsyncCommand(string inIdentifier, string inCategory = null)
        : base(inIdentifier, inCategory)
    {
      asyncTasks = new List<AsyncCommandTask<TResultAsync>>(10);
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="inIdentifier">Command identifier.</param>
    /// <param name="inIsChecked">True if the command is checked.</param>
    /// <param name="inCategory">Command category.</param>
    protected AsyncCommand(string inIdentifier, bool inIsChecked, string inCategory = null)
        : base(inIdentifier, inIsChecked, inCategory)
    {
      asyncTasks = new List<AsyncCommandTask<TResultAsync>>(10);
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="inCommand">Command to copy.</param>
    protected AsyncCommand(AsyncCommand<TResultAsync> inCommand)
        : base(inCommand)
    {
      asyncTasks = new List<AsyncCommandTask<TResultAsync>>(10);
    }
    #endregion Constructors

    #region Public Methods

    /// <see cref="Command.CanExecute(object)"/>
    public override bool CanExecute(object inParameter)
    {
      bool changed = false;
      lock (asyncTasks)
      {
        // The loop runs backwards so RemoveAt does not shift the indexes still to be visited.
        for (int i = asyncTasks.Count - 1; i >= 0; i--)
        {
          if (asyncTasks[i].Status == CommandTaskStatus.Finished)
          {
            asyncTasks.RemoveAt(i);
            changed = true;
          }
        }
      }
      if (changed)
      {
        OnPropertyChanged(nameof(AsyncTasks));
      }
      // Unless SupportMultipleAsyncTasks is set, only one task may run at a time, so the command
      // stays disabled until the running task is removed.
      if (Options.Contains(CommandOptions.SupportMultipleAsyncTasks) == false &&
          asyncTasks.Count > 0)
      {
        return false;
      }
      return base.CanExecute(inParameter);
    }
    #endregion Public Methods

    #region Internal Methods

    /// <see cref="Command.InternalExecute(object, bool)"/>
    protected internal override void InternalExecute(object inParameter, bool inIsExecutedAsync)
    {
      ApplicationContext ctx = ApplicationContext.Current;
      // A failed licence check returns silently, before any context is created or any task starts.
      if (ctx.LicenseService.Check(ctx.ProductName, ctx.DeviceClientInfosHelper.Id, SoftwareFeature, AllowedLicenseTypes, NotAllowedLicenseTypes) == false)
      {
        return;
      }
      Log(ToString(), "Starts Execute()", GalriVo.Core.Logs.LogType.Trace);
      NextCommand nextCmd;
      NextCommandArgs nextCmdArgs;
      object parameter = GetParameterFromNextCommand(inParameter, out nextCmd, out nextCmdArgs);
      ICommandContext context = parameter as ICommandContext;
      if (context == null)
      {
        // A context passed in as the parameter is reused; otherwise a new one is built from the
        // unwrapped parameter.
        context = CreateContext(parameter, inIsExecutedAsync, nextCmdArgs);
      }
      context.NextCommand = nextCmd;
      // InvokeBeforeAsync runs on the calling thread; a non-Ok result stops the command before any
      // task is queued.
      if (InvokeBeforeAsync(context).IsOk() == false)
      {
        return;
      }
      AsyncCommandTask<TResultAsync> asyncCommandTask = GenerateCommandTask(InvokeAsync);
      // The task is registered before Run, so CanExecute already sees it and blocks a second start
      // while it runs.
      lock (asyncTasks)
      {
        asyncTasks.Add(asyncCommandTask);
        OnCanExecuteChanged();
        OnPropertyChanged(nameof(AsyncTasks));
      }
      asyncCommandTask.Run(context);
      // The continuation is not tied to the task's own token, so it is scheduled even when the
      // task is cancelled.
      asyncCommandTask.ContinueWith(t => ContinueAsync(asyncCommandTask, context, t), CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.Current);
    }

    /// <summary>
    /// Continues the task logic.
    /// </summary>
    private async Task<CommandReturns> ContinueAsync(AsyncCommandTask<TResultAsync> asyncCommandTask, ICommandContext context, Task<TResultAsync> t)
    {
      CommandReturns ret = CommandReturns.None;
      try
      {
        // A cancelled task returns Cancel at once; Terminate and the removal in finally still run.
        if (t.IsCanceled)
        {
          ret = CommandReturns.Cancel;
          return ret;
        }
        ret |= context.BeforeInvoke(this);
        if (Options.Contains(CommandOptions.DoNotSupportUndoRedo) == false)
        {
          IUndoRedoManager undoRedoManager = GetUndoRedoManager(context);
          if (undoRedoManager != null)
          {
            undoRedoManager.StartSequence(this, context);
          }
        }
        CommandReturns retResult = ret;
        // t.Result rethrows any exception from InvokeAsync, so it reaches the catch blocks below.
        CommandReturns retAfter = await InvokeAfterAsync(context, t.Result);
        // The before-invoke flags and the after result are combined with OR, so a flag set by
        // either one stays set.
        ret = retResult | retAfter;
        return ret;
      }
      catch (OperationCanceledException e)
      {
        Log(ToString(), "Execution has been canceled : " + e, GalriVo.Core.Logs.LogType.Trace);
        return CommandReturns.Cancel;
      }
      catch (Licenses.LicenseException e)
      {
        Log(ToString(), "Exception during Execute() : " + e, GalriVo.Core.Logs.LogType.Error);
        return CommandReturns.Exception;
      }
      catch (Exception e)
      {
        ReportError(new Data.LogItemData()
        {
          Area = CommandLogs.LogArea,
          Date = DateTime.Now,
          Title = ToString(),
          Message = string.Format("Exception during {0}.{1} : {2}", GetCommandType().FullName, "Execute", e),
          Type = GalriVo.Core.Logs.LogType.Error
        });
        return CommandReturns.Exception;
      }
      finally
      {
        // Terminate gets the flags collected so far; on an exception this is not the Exception
        // value that is returned.
        Terminate(context, ret);
        lock (asyncTasks)
        {
          // The task is removed under the lock even on failure, so the command becomes executable
          // again.
          asyncTasks.Remove(asyncCommandTask);
          OnCanExecuteChanged();
          OnPropertyChanged(nameof(AsyncTasks));
        }
        Log(ToString(), "Ends Execute()", GalriVo.Core.Logs.LogType.Trace);
      }
    }
    #endregion Internal Methods

    #region Methods

    /// <summary>
    /// Creates the task that runs the asynchronous method.
    /// </summary>
    /// <param name="inFunc">Asynchronous method.</param>
    /// <returns>Command task.</returns>
    protected virtual AsyncCommandTask<TResultAsync> GenerateCommandTask(Func<ICommandContext, CancellationToken, IProgress<GalriVo.Core.Types.ProgressValue>, TResultAsync> inFunc)
    {
      // Interlocked gives each task a unique increasing id, even when tasks are created from
      // several threads.
      return new AsyncCommandTask<TResultAsync>(Interlocked.Increment(ref taskMaxId), inFunc);
    }

    #region Abstract Methods

    /// <summary>
    /// Method called in the current thread when the command is about to be executed.
    /// </summary>
    /// <param name="inContext">Call context.</param>
    /// <returns>Result on the pre invocation.</returns>
    protected abstract CommandReturns InvokeBeforeAsync(ICommandContext inContext);

    /// <summary>
    /// Method called when the command is executed.
    /// </summary>
    /// <param name="inContext">Call context.</param>
    /// <param name="inCancellationToken">Cancellation.</param>
    /// <param name="inProgress">Progress.</param>
    /// <returns>Asynchronous result.</returns>
    protected abstract TResultAsync InvokeAsync(ICommandContext inContext, CancellationToken inCancellationToken, IProgress<GalriVo.Core.Types.ProgressValue> inProgress);

    /// <summary>
    /// Method called when the asynchronous task is completed.
    /// </summary>
    /// <param name="inContext">Call context.</param>
    /// <param name="inResultAsync">Result on the asynchronous method.</param>
    /// <returns>Command result.</returns>
    protected abstract Task<CommandReturns> InvokeAfterAsync(ICommandContext inContext, TResultAsync inResultAsync);
    #endregion Abstract Methods
    #endregion Methods

    #region IEquatable Methods

    /// <summary>
    /// Equals operator.
    /// </summary>
    /// <param name="other">Command to compare to.</param>
    /// <returns>True if both are equal.</returns>
    public bool Equals(AsyncCommand<TResultAsync> other)
    {
      if (other == null) { return false; }
      return base.Equals(other);
    }
    #endregion IEquatable Methods
  }
}
