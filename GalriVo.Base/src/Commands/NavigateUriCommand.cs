/*
 * Command that passes a Uri or string path parameter to the application's command navigator and
 * returns whatever result the navigator gives.
 */
using System;

using GalriVo.Base.Context;

namespace GalriVo.Base.Commands
{
	public sealed class NavigateUriCommand : Command
	{
		public override String Title => Properties.Resources.Command_NavigateUri;

		public override String ToolTip => Properties.Resources.Command_NavigateUri;

		public override String Speech => Properties.Resources.Command_NavigateUri_Speech;

		public override String ImageResourceName => "GalriVo.Base.Images.goto";

		public NavigateUriCommand() : base(typeof(NavigateUriCommand).FullName, "Command_Category_Navigation") { }

		public NavigateUriCommand(NavigateUriCommand inNavigateUriCommand) : base(inNavigateUriCommand) { }

		protected override CommandReturns Invoke(ICommandContext inContext)
		{
			// Uri is tried first, then string; any other parameter type, including null, yields
			// Cancel and no navigation happens.
			var parameter = inContext.Parameter;
			var uri = parameter as Uri;
			if (uri != null)
				return ApplicationContext.Current.CommandNavigator.NavigateUri(uri, inContext);
			var path = parameter as String;
			if (path != null)
				return ApplicationContext.Current.CommandNavigator.NavigatePath(path, inContext);
			return CommandReturns.Cancel;
		}

		public override Boolean CanExecute(Object inParameter)
		{
			// Only a Uri parameter passes; a string path is refused here, and for any non-Uri
			// value the base check is never reached.
			return inParameter is Uri && base.CanExecute(inParameter);
		}

		public override CommandOptions Options { get { return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportAcceptReject | CommandOptions.Interuptive | CommandOptions.DoNotNavigateAfterExecute; } }
		protected override string GetSoftwareFeature() => "System";
	}
}
