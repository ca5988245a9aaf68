/*
 * Declares a bool check on an open folder dialog view model alone, with no command context.
 */
using System;
using GalriVo.Base.Commands;

namespace GalriVo.Base.UI
{
	public delegate Boolean CanAcceptOpenFolderDialogDelegate(OpenFolderDialogViewModel inViewModel);
}
