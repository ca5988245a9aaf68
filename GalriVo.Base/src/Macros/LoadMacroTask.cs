/*
 * Base for tasks that fetch a serialized macro and deserialize it. A subclass only supplies the
 * bytes through DoLoadMacro. LoadMacro wraps that call with optional before and after callbacks
 * and parses the buffer with Macro.Load. Generate returns a decorator that runs LoadMacro on a
 * worker thread.
 */
using System;
using System.Threading;
using GalriVo.Core.Types;

namespace GalriVo.Base.Macros
{
	public abstract class LoadMacroTask : ILoadMacroTask
	{
		#region Private fields

		private readonly Action beforeLoadAction;
		private readonly Action afterLoadAction;

		#endregion

		#region Constructor

		protected LoadMacroTask()
		{
			beforeLoadAction = null;
			afterLoadAction = null;
		}

		protected LoadMacroTask( Action inBeforeLoadAction, Action inAfterLoadAction )
		{
			beforeLoadAction = inBeforeLoadAction;
			afterLoadAction = inAfterLoadAction;
		}

		#endregion

		#region Protected methods

		protected abstract byte[] DoLoadMacro( CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress );

		#endregion

		#region ILoadMacroTask Members

		/// <summary>
		/// Returns at once, before loading ends. The decorator's members throw until the background
		/// load has set a macro, so a caller first reads IsLoaded to wait.
		/// </summary>
		public IMacro Generate( CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress )
		{
			var macro = new LoadMacroTaskMacroDecorator( this );
			macro.RunTask( inCancellationToken, inProgress );
			return macro;
		}

		/// <summary>
		/// A null buffer gives null, and so does any exception from the before callback, the
		/// download or the parse, which is logged. afterLoadAction runs in finally on every one of
		/// these paths.
		/// </summary>
		public IMacro LoadMacro( CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress )
		{
			try
			{
				if( beforeLoadAction != null )
				{
					beforeLoadAction();
				}

				var buffer = DoLoadMacro( inCancellationToken, inProgress );
				if( buffer == null )
				{
					return null;
				}
				else
				{
					return Macro.Load( buffer, inCancellationToken, inProgress );
				}
			}
			catch( Exception ex )
			{
				LogHelper.Exception( "LoadMacroTask", ex );
				return null;
			}
			finally
			{
				if( afterLoadAction != null )
				{
					afterLoadAction();
				}
			}
		}

		#endregion
	}
}
