/*
 * Command that opens online help for a parameter supplying a help id, using the application's
 * online help helper.
 */
using System;
using System.Reflection;
using GalriVo.Base.Context;
using GalriVo.Base.Helpers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Commands
{
	public sealed class OpenOnlineHelpCommand : Command
	{
		public override String Title => Properties.Resources.Command_OpenOnlineHelp_Title;

		public override String ToolTip => Properties.Resources.Command_OpenOnlineHelp_Tooltip;

		public override String Speech => Properties.Resources.Command_OpenOnlineHelp_Speech;

		public override String ImageResourceName => "GalriVo.Base.Images.info";

		public override Assembly ResourceAssembly => typeof(Properties.Resources).GetTypeInfo().Assembly;

		public OpenOnlineHelpCommand() : base(typeof(OpenOnlineHelpCommand).FullName, "Command_Category_Sytem") { }

		public OpenOnlineHelpCommand(OpenOnlineHelpCommand inOpenOnlineHelpCommand) : base(inOpenOnlineHelpCommand) { }

		public override Boolean CanExecute(Object inParameter)
		{
			// The helper is looked up on every check. Each failing condition returns false before
			// the base check runs: no helper, a parameter that does not provide a help id, or an
			// empty id.
			var helpHelper = ApplicationContext.Current.FindHelper<IOnlineHelpHelper>();
			if (helpHelper == null) return false;
			var helpIdProvider = inParameter as IHelpIdProvider;
			if (helpIdProvider == null) return false;
			if (String.IsNullOrEmpty(helpIdProvider.HelpId)) return false;
			return base.CanExecute(inParameter);
		}

		protected override CommandReturns Invoke(ICommandContext inContext)
		{
			// Repeats the CanExecute conditions, because Invoke can be reached without that check;
			// each failure here returns Error instead of false.
			var helpHelper = ApplicationContext.Current.FindHelper<IOnlineHelpHelper>();
			if (helpHelper == null) return CommandReturns.Error;
			var helpIdProvider = inContext.Parameter as IHelpIdProvider;
			if (helpIdProvider == null) return CommandReturns.Error;
			String helpId = helpIdProvider.HelpId;
			if (String.IsNullOrEmpty(helpId)) return CommandReturns.Error;
			// The helper receives the provider, not the extracted id; a false result from it is
			// reported as Error.
			if (!helpHelper.Open(helpIdProvider)) return CommandReturns.Error;
			return CommandReturns.Ok;
		}

		/// <summary>
		/// Marked as runnable while another command is executing, and kept out of undo/redo,
		/// navigation and accept/reject.
		/// </summary>
		public override CommandOptions Options { get { return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation | CommandOptions.DoNotSupportAcceptReject | CommandOptions.CanBeExecutedDuringAnotherCommandExecution; } }
		protected override string GetSoftwareFeature() => "System";
	}
}
