/*
 * Runs an execute delegate on a background task, then calls a completion delegate with this task,
 * tracking Status and Progress and raising PropertyChanged for each. RunTask chains Execute and
 * ContinueWith. ContinueWith reports the end value, disposes the cancellation source and sets
 * Finished. After a cancellation it only sets Finished.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;

using GalriVo.Core.Types;

namespace GalriVo.Base.Commands
{
	public class CommandTask : ICommandTask
	{
		protected Task Task { get; private set; }
		protected Action<Object, bool> InternalExectuteMethod;
		protected Action<ICommandTask> ContinueWithMethod;

		protected CancellationTokenSource cancellationTokenSource;
		protected IProgress<ProgressValue> progressProvider;

		private readonly int id;
		public Int32 Id => id;

		/// <summary>
		/// Reading this throws while no cancellation source exists, that is, before Run and after a
		/// completed run's cleanup.
		/// </summary>
		public CancellationToken Token => cancellationTokenSource.Token;

		private CommandTaskStatus status;
		public CommandTaskStatus Status
		{
			get { return status; }
			protected set
			{
				if (status == value) return;
				status = value;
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
				if (progress.Equals(value)) return;
				progress = value;
				OnPropertyChanged("Progress");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(String inPropertyName)
		{
			var handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(inPropertyName));
		}

		public CommandTask(int inId, Action<Object, Boolean> inInternalExectuteMethod, Action<ICommandTask> inContinueWithMethod)
		{
			id = inId;
			InternalExectuteMethod = inInternalExectuteMethod;
			ContinueWithMethod = inContinueWithMethod;

			Task = null;
			cancellationTokenSource = null;
			progressProvider = null;

			status = CommandTaskStatus.Waiting;
			progress = ProgressValue.Empty;
		}

		public void Run(Object inParameter)
		{
			Task = RunTask(inParameter);
		}

		public void Cancel()
		{
			if (cancellationTokenSource != null)
				cancellationTokenSource.Cancel();
		}

		protected virtual Task<ICommandTask> RunTask(object inParameter)
		{
			// While a run is active, this returns a completed null result and does not start a
			// second run.
			if (status == CommandTaskStatus.Running && cancellationTokenSource != null)
				return Task.FromResult<ICommandTask>(null);

			Status = CommandTaskStatus.Running;

			// A cancelled run skips ContinueWith's cleanup and leaves its source set, so the next
			// run reaches this branch, cancels that source and replaces it.
			if (cancellationTokenSource != null)
			{
				cancellationTokenSource.Cancel();
				cancellationTokenSource = null;
				progressProvider = null;
			}

			cancellationTokenSource = new CancellationTokenSource();
			progressProvider = new Progress<ProgressValue>(OnTaskProgressChanged);

			progressProvider.Report(ProgressValue.Start);

			// The continuation takes no token, so it always runs and resets Status, even when the
			// body is cancelled.
			return Task.Factory.StartNew(() => { return Execute(inParameter); }, cancellationTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default).
			ContinueWith<ICommandTask>(ContinueWith);
		}

		protected virtual ICommandTask Execute(object inParameter)
		{
			// Passes true as the flag argument on every background run, and returns this task so
			// the continuation can hand it on.
			InternalExectuteMethod(inParameter, true);
			return this;
		}

		protected virtual ICommandTask ContinueWith(Task<ICommandTask> inCommandTask)
		{
			// Reading Result on a cancelled task throws, so this branch returns before reaching
			// it.
			if (inCommandTask.IsCanceled)
			{
				Status = CommandTaskStatus.Finished;
				return this;
			}

			try
			{
				// If Execute threw, Result throws an AggregateException here; the finally block
				// still runs, and the exception faults the returned task.
				ContinueWithMethod(inCommandTask.Result);
				return inCommandTask.Result;
			}
			finally
			{
				progressProvider.Report(ProgressValue.End);
				cancellationTokenSource.Dispose();
				cancellationTokenSource = null;
				Status = CommandTaskStatus.Finished;
			}
		}

		protected virtual void OnTaskProgressChanged(ProgressValue inProgress)
		{
			Progress = inProgress;
		}
	}
}
