/*
 * Declares the accept callback for an open folder dialog; it receives the command context and view
 * model and returns a bool.
 */
using System;
using GalriVo.Base.Commands;

namespace GalriVo.Base.UI
{
	public delegate Boolean AcceptOpenFolderDialogDelegate(ICommandContext inContext, OpenFolderDialogViewModel inViewModel);
}
