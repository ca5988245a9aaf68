/*
 * Describes one step in a NextCommand chain: the command type to create, whether to run it
 * asynchronously, its parameter, and the presenters it should use.
 */
using System;

using GalriVo.Base.UI;
using GalriVo.Base.UI.Views;

namespace GalriVo.Base.Commands
{
	public sealed class NextCommandArgs
	{
		public Type CommandType { get; set; }
		public Boolean CommandExecuteAsync { get; set; }
		public Object CommandParameter { get; set; }
		public IViewPresenter ViewPresenter { get; set; }
		public IMessageBoxPresenter MessageBoxPresenter { get; set; }
		public IOpenFileDialogPresenter OpenFileDialogPresenter { get; set; }

		public NextCommandArgs()
		{
			CommandType = null;
			CommandExecuteAsync = false;
			CommandParameter = null;
			ViewPresenter = null;
			MessageBoxPresenter = null;
			OpenFileDialogPresenter = null;
		}

		public NextCommandArgs(Type inCommandType, Boolean inCommandExecuteAsync, Object inCommandParameter, ICommandContext inContext)
		{
			CommandType = inCommandType;
			CommandExecuteAsync = inCommandExecuteAsync;
			CommandParameter = inCommandParameter;
			// The three presenters are copied from the context. A null context leaves them all
			// null, the same as the parameterless constructor.
			ViewPresenter = inContext != null ? inContext.ViewPresenter : null;
			MessageBoxPresenter = inContext != null ? inContext.MessageBoxPresenter : null;
			OpenFileDialogPresenter = inContext != null ? inContext.OpenFileDialogPresenter : null;
		}
	}
}
