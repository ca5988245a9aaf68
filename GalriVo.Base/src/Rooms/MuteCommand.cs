/*
 * Command that mutes the user through the room service. It is enabled only while the service is
 * connected and not already muted, so for the same service state it and the unmute command are
 * never enabled together.
 */
using System;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Licenses;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Rooms
{
	public sealed class MuteCommand : Command
	{
		#region Properties
		public override String Title { get { return Resources.Command_Room_Mute; } }
		public override String ToolTip { get { return Resources.Command_Room_Mute_Tooltip; } }
		public override String HelpId { get { return "1B4304D8-258E-40E6-97E0-453965CBDE9A"; } }
		public override String ImageResourceName
		{
			get
			{
				return "GalriVo.Base.Images.microphone";
			}
		}
		/// <summary>
		/// Same EmptyLicenseTypes override as the leave and unmute commands.
		/// </summary>
		public override LicenseType[] NotAllowedLicenseTypes { get { return EmptyLicenseTypes; } }
		#endregion Properties

		#region Constructors
		public MuteCommand() 
			:base(typeof(MuteCommand).FullName, "Command_Category_Room")
		{
		}

		public MuteCommand(MuteCommand inMuteCommand)
			: base(inMuteCommand)
		{
		}
		#endregion ConstructorsF

		protected override CommandReturns Invoke(ICommandContext inContext)
		{
			// Returns Ok without reading the context parameter or any result from Mute.
			ApplicationContext.Current.RoomService.Mute();
			return CommandReturns.Ok;
		}

		public override Boolean CanExecute(Object inParameter)
		{
			if (ApplicationContext.Current.RoomService == null)
				return false;

			// Requires connected and not muted; for example, IsConnected true with IsMuted true
			// gives false here and true in UnmuteCommand.
			return ApplicationContext.Current.RoomService.IsConnected && !ApplicationContext.Current.RoomService.IsMuted && base.CanExecute(inParameter);
		}
		#region Options
		public override CommandOptions Options
		{
			get
			{
				return CommandOptions.DoNotSupportUndoRedo  | CommandOptions.DoNotSupportNavigation | CommandOptions.DoNotSupportAcceptReject;
			}
		}
		#endregion Options

		#region Licensing
		protected override String GetSoftwareFeature()
		{
			return "System";
		}
		#endregion Licensing

		protected override void OnRoomServicePropertyChanged(String inPropertyName)
		{
			// Both names are inputs of CanExecute, so a change to either re-evaluates it; other
			// names go to the base.
			if (String.Equals(inPropertyName, "IsConnected", StringComparison.Ordinal) || String.Equals(inPropertyName, "IsMuted", StringComparison.Ordinal))
				this.OnCanExecuteChanged();
			else
				base.OnRoomServicePropertyChanged(inPropertyName);
		}
	}
}
