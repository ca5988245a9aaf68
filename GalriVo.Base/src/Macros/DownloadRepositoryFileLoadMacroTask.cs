/*
 * Gets a macro's raw bytes by downloading one file from a repository, for the base load task to
 * turn into a macro. Each load opens a new client through the current application context. It
 * downloads the stored path with the caller's cancellation token and progress sink. It disposes
 * the client afterwards, even when the download throws.
 */
using System;
using System.Threading;
using GalriVo.Core.Types;
using GalriVo.Base.Context;
using GalriVo.Base.Repositories;

namespace GalriVo.Base.Macros
{
	public sealed class DownloadRepositoryFileLoadMacroTask : LoadMacroTask
	{
		#region Private fields

		private readonly IRepositoryConnection repositoryConnection;
		private readonly string filePath;

		#endregion

		#region Constructor

		public DownloadRepositoryFileLoadMacroTask( IRepositoryConnection inRepositoryConnection, string inFilePath )
		{
			repositoryConnection = inRepositoryConnection;
			filePath = inFilePath;
		}

		public DownloadRepositoryFileLoadMacroTask( IRepositoryConnection inRepositoryConnection, string inFilePath, Action inBeforeLoadAction, Action inAfterLoadAction )
			: base( inBeforeLoadAction, inAfterLoadAction )
		{
			repositoryConnection = inRepositoryConnection;
			filePath = inFilePath;
		}

		#endregion

		#region Override ILoadMacroTask & LoadMacroTask Members

		protected override byte[] DoLoadMacro( CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress )
		{
			byte[] fileData;
			IRepositoryClient repositoryClient = null;

			try
			{
				// If opening throws, repositoryClient stays null and the finally block skips
				// disposal. The exception reaches LoadMacro, which logs it and returns null.
				repositoryClient = ApplicationContext.Current.OpenRepository( repositoryConnection );
				fileData = repositoryClient.DownloadFile( filePath, inCancellationToken, inProgress );
			}
			finally
			{
				if( repositoryClient != null )
				{
					repositoryClient.Dispose();
				}
			}

			return fileData;
		}

		#endregion
	}
}
