/*
 * Declares the accept callback for a save file dialog; it receives the command context and view
 * model and returns a bool.
 */
using System;
using GalriVo.Base.Commands;

namespace GalriVo.Base.UI
{
	public delegate Boolean AcceptSaveFileDialogDelegate(ICommandContext inContext, SaveFileDialogViewModel inViewModel);
}
