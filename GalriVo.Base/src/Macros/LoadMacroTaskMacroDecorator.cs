/*
 * Stands in for a macro while that macro is still loading on the thread pool. RunTask calls
 * ILoadMacroTask.LoadMacro there, stores the result in macro, then sets loaded and signals
 * readyEvent. The IMacro members forward to that macro and throw InvalidOperationException while
 * it is null, whether the load is still running or ended without a macro. Callers read IsLoaded to
 * block until the load ends, then check DecoratedMacro. Clone and Copy always throw.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using GalriVo.Core.Types;
using GalriVo.Base.UI.Views;
using GalriVo.Base.Editables;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Base.Macros
{
	public sealed class LoadMacroTaskMacroDecorator : UnRWEditable, IMacroDecorator
	{
		#region Private fields

		private readonly ILoadMacroTask loadMacroTask;
		private IMacro macro;
		private bool loaded;
		/// <summary>
		/// Starts unsignaled. As an auto-reset event, each WaitOne consumes the signal, which
		/// IsLoaded then restores.
		/// </summary>
		private readonly AutoResetEvent readyEvent;

		#endregion

		#region Public properties

		public IMacro DecoratedMacro
		{
			get
			{
				return macro;
			}
		}

		#endregion

		#region Constructor

		public LoadMacroTaskMacroDecorator( ILoadMacroTask inLoadMacroTask )
		{
			loadMacroTask = inLoadMacroTask;
			macro = null;
			loaded = false;
			readyEvent = new AutoResetEvent( false );
		}

		#endregion

		#region Public methods

		public void RunTask( CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress )
		{
			// The started task is not kept, so its end is observable only through readyEvent and
			// IsLoaded. An exception from LoadMacro is logged here rather than raised to the
			// caller.
			Task.Run( () =>
			{
				try
				{
					macro = loadMacroTask.LoadMacro( inCancellationToken, inProgress );
				}
				catch( Exception ex )
				{
					LogHelper.Exception( "LoadMacroTaskMacroDecorator.RunTask", ex );
				}
				finally
				{
					// Set in finally so a failed load still releases waiters; macro then stays
					// null.
					loaded = true;
					readyEvent.Set();
				}
			} ).ConfigureAwait( false );
		}

		#endregion

		#region IMacro Members

		public string CommandFullName
		{
			get
			{
				if( macro == null )
				{
					throw new InvalidOperationException( "LoadMacroTaskMacroDecorator" );
				}

				return macro.CommandFullName;
			}
		}

		public IList<IMacroAction> Actions
		{
			get
			{
				if( macro == null )
				{
					throw new InvalidOperationException( "LoadMacroTaskMacroDecorator" );
				}

				return macro.Actions;
			}
		}

		public Task ExecuteAsync()
		{
			if( macro == null )
			{
				throw new InvalidOperationException( "LoadMacroTaskMacroDecorator can not be executed" );
			}
			else
			{
				return macro.ExecuteAsync();
			}
		}

		public bool ContainsFile
		{
			get
			{
				if( macro == null )
				{
					throw new InvalidOperationException( "LoadMacroTaskMacroDecorator" );
				}
				return macro.ContainsFile;
			}
		}

		/// <summary>
		/// Blocks until loading finishes. The event is set again after each wait, so every call
		/// returns once loading has finished. True means finished, not succeeded;
		/// check DecoratedMacro for null.
		/// </summary>
		public bool IsLoaded
		{
			get
			{
				readyEvent.WaitOne();
				readyEvent.Set();
				return loaded;
			}
		}

		public byte[] Save( CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress )
		{
			if( macro == null )
			{
				throw new InvalidOperationException( "LoadMacroTaskMacroDecorator can not be saved" );
			}
			else
			{
				return macro.Save( inCancellationToken, inProgress );
			}
		}

		public bool Save( Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress )
		{
			if( macro == null )
			{
				throw new InvalidOperationException( "LoadMacroTaskMacroDecorator can not be saved" );
			}
			else
			{
				return macro.Save( inStream, inCancellationToken, inProgress );
			}
		}

		#endregion

		#region ICloneable Members

		public override object Clone()
		{
			throw new InvalidOperationException( "LoadMacroTaskMacroDecorator can not be cloned" );
		}

		#endregion

		#region ICopyable Members

		public override object Copy( CopyingInfos inInfos )
		{
			throw new InvalidOperationException( "LoadMacroTaskMacroDecorator can not be copied" );
		}

		#endregion
	}
}
