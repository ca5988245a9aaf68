/*
 * Declares the accept callback for an open file dialog; it receives the command context and view
 * model and returns a bool.
 */
using System;
using GalriVo.Base.Commands;

namespace GalriVo.Base.UI
{
	public delegate Boolean AcceptOpenFileDialogDelegate(ICommandContext inContext, OpenFileDialogViewModel inViewModel);
}
