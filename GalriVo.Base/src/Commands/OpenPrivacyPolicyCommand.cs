/*
 * Command that opens the application's privacy policy link in the default browser through the
 * browser helper.
 */
using System;
using System.Reflection;
using GalriVo.Base.Context;
using GalriVo.Base.Helpers;

namespace GalriVo.Base.Commands
{
	public sealed class OpenPrivacyPolicyCommand : Command
	{
		public override String Title => Properties.Resources.Command_OpenPrivacyPolicy_Title;

		public override String ToolTip => Properties.Resources.Command_OpenPrivacyPolicy_ToolTip;

		public override String ImageResourceName => "GalriVo.Base.Images.info";

		public override Assembly ResourceAssembly => typeof(Properties.Resources).GetTypeInfo().Assembly;

		public OpenPrivacyPolicyCommand() : base(typeof(OpenPrivacyPolicyCommand).FullName, "Command_Category_Sytem") { }

		public OpenPrivacyPolicyCommand(OpenPrivacyPolicyCommand inOpenPrivacyPolicyCommand) : base(inOpenPrivacyPolicyCommand) { }

		public override Boolean CanExecute(Object inParameter)
		{
			// False when no browser helper is registered or no link is configured; only then is
			// the base check reached.
			var defaultBrowserHelper = ApplicationContext.Current.FindHelper<IDefaultBrowserHelper>();
			if (defaultBrowserHelper == null) return false;
			if (String.IsNullOrEmpty(ApplicationContext.Current.PrivacyPolicyLink))
				return false;
			return base.CanExecute(inParameter);
		}

		protected override CommandReturns Invoke(ICommandContext inContext)
		{
			var defaultBrowserHelper = ApplicationContext.Current.FindHelper<IDefaultBrowserHelper>();
			// Repeats the CanExecute checks, returning Error instead of false.
			if (defaultBrowserHelper == null) return CommandReturns.Error;
			if (String.IsNullOrEmpty(ApplicationContext.Current.PrivacyPolicyLink))
				return CommandReturns.Error;
			// The Uri constructor throws UriFormatException if the configured link is not a valid
			// absolute URI. The localized title is passed along with the link. Ok is returned once
			// OpenUrl comes back.
			defaultBrowserHelper.OpenUrl(Properties.Resources.Command_OpenPrivacyPolicy_Title, new Uri(ApplicationContext.Current.PrivacyPolicyLink), null);
			return CommandReturns.Ok;
		}

		public override CommandOptions Options { get { return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation | CommandOptions.DoNotSupportAcceptReject | CommandOptions.CanBeExecutedDuringAnotherCommandExecution; } }
		protected override string GetSoftwareFeature() => "System";
	}
}
