/*
 * Declares a bool check on a save file dialog view model alone, with no command context.
 */
using System;
using GalriVo.Base.Commands;

namespace GalriVo.Base.UI
{
	public delegate Boolean CanAcceptSaveFileDialogDelegate(SaveFileDialogViewModel inViewModel);
}
