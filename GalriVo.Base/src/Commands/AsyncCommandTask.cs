/*
 * Runs a caller-supplied function once on a background task and tracks its status (Waiting,
 * Running, Finished) and its progress, raising PropertyChanged for both. Run looks up a progress
 * helper and starts RunTask. RunTask creates the cancellation source and the Progress<T> reporter
 * that the function receives. A continuation added through ContinueWith gets the finished task
 * through GetTask. GetTask's finally block reports the end value, disposes the cancellation source
 * and sets Finished, which closes the helper.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;

using GalriVo.Core.Types;
using GalriVo.Core.UI;
using GalriVo.Base.Context;

namespace GalriVo.Base.Commands
{
	public class AsyncCommandTask<TResultAsync> : IAsyncCommandTask
	{
		private readonly String description;
		private IProgressHelper progressHelper;

		protected Task<TResultAsync> Task { get; private set; }
		protected readonly Func<ICommandContext, CancellationToken, IProgress<ProgressValue>, TResultAsync> Func;
		protected CancellationTokenSource cancellationTokenSource;
		protected IProgress<ProgressValue> progressProvider;

		private readonly int id;
		public Int32 Id => id;

		/// <summary>
		/// This is valid only while a run holds a cancellation source: before Run and after
		/// GetTask's cleanup the field is null and reading this throws.
		/// </summary>
		public CancellationToken Token => cancellationTokenSource.Token;

		private CommandTaskStatus status;
		public CommandTaskStatus Status
		{
			get { return status; }
			protected set
			{
				// Equal values return early, so the helper's Open and Close calls and the
				// notification fire once per transition.
				if (status == value) return;
				status = value;
				if (progressHelper != null)
				{
					if (status == CommandTaskStatus.Running)
						progressHelper.Open(description);
					if (status == CommandTaskStatus.Finished)
						progressHelper.Close();
				}
				OnPropertyChanged("Status");
			}
		}

		private ProgressValue progress;
		public ProgressValue Progress
		{
			get { return progress; }
			protected set
			{
				if (value == null) return;
				// Repeated values are dropped, so the helper and listeners see only changes.
				if (progress.Equals(value)) return;
				progress = value;
				if (progressHelper != null)
					progressHelper.Progress(progress);
				OnPropertyChanged("Progress");
			}
		}

		public AsyncCommandTask(int inId, Func<ICommandContext, CancellationToken, IProgress<ProgressValue>, TResultAsync> inFunc) : this(inId, null, inFunc) { }

		public AsyncCommandTask(int inId, String inDescription, Func<ICommandContext, CancellationToken, IProgress<ProgressValue>, TResultAsync> inFunc)
		{
			id = inId;
			description = inDescription;

			progressHelper = null;
			Func = inFunc;
			Task = null;
			cancellationTokenSource = null;
			progressProvider = null;

			status = CommandTaskStatus.Waiting;
			progress = ProgressValue.Empty;
		}

		public void Run(ICommandContext inContext)
		{
			// The helper is fetched before RunTask so that the switch to Running can open it; if
			// it is null, no progress display is shown.
			progressHelper = ApplicationContext.Current.FindHelper<IProgressHelper>();
			Task = RunTask(inContext);
		}

		public virtual void ContinueWith(Func<Task<TResultAsync>, Task<CommandReturns>> inContinuationAction, CancellationToken inCancellationToken, TaskContinuationOptions inContinuationOptions, TaskScheduler inScheduler)
		{
			// Task stays null until Run is called, so this must be called after Run.
			Task.ContinueWith((t) => { GetTask(t, inContinuationAction); }, inCancellationToken, inContinuationOptions, inScheduler);
		}

		protected virtual Task<CommandReturns> GetTask(Task<TResultAsync> inResultAsyncTask, Func<Task<TResultAsync>, Task<CommandReturns>> inContinuationAction)
		{
			// A cancelled task also goes to the continuation, which handles it, and then to the
			// finally block, so the task ends Finished.
			try
			{
				return inContinuationAction(inResultAsyncTask);
			}
			finally
			{
				progressProvider.Report(ProgressValue.End);
				cancellationTokenSource.Dispose();
				cancellationTokenSource = null;
				Status = CommandTaskStatus.Finished;
			}
		}

		public void Cancel()
		{
			if (cancellationTokenSource != null)
				cancellationTokenSource.Cancel();
		}

		protected virtual Task<TResultAsync> RunTask(ICommandContext inContext)
		{
			// A run already in progress is not restarted; the caller gets an already completed
			// task holding the default result.
			if (status == CommandTaskStatus.Running && cancellationTokenSource != null)
				return System.Threading.Tasks.Task.FromResult(default(TResultAsync));

			Status = CommandTaskStatus.Running;

			if (cancellationTokenSource != null)
			{
				cancellationTokenSource.Cancel();
				cancellationTokenSource = null;
				progressProvider = null;
			}

			cancellationTokenSource = new CancellationTokenSource();
			// Progress<T> captures the synchronization context of the thread that calls Run and
			// posts each Report to it, so OnTaskProgressChanged runs there rather than on the
			// worker thread.
			progressProvider = new Progress<ProgressValue>(OnTaskProgressChanged);

			progressProvider.Report(ProgressValue.Start);

			return System.Threading.Tasks.Task.Factory.StartNew(() => { return Func(inContext, cancellationTokenSource.Token, progressProvider); }, cancellationTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
		}

		protected virtual void OnTaskProgressChanged(ProgressValue inProgress)
		{
			Progress = inProgress;
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(String inPropertyName)
		{
			var handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(inPropertyName));
		}
	}
}
