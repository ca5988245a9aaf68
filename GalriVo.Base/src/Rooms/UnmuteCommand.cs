/*
 * Command that unmutes the user through the room service and mirrors the mute command. It is
 * enabled only while the service exists, reports IsConnected and IsMuted, and the base checks
 * pass.
 */
using System;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Licenses;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Rooms
{
	public sealed class UnmuteCommand : Command
	{
		#region Properties
		public override String Title { get { return Resources.Command_Room_Unmute; } }
		public override String ToolTip { get { return Resources.Command_Room_Unmute_Tooltip; } }
		public override String HelpId { get { return "1B4304D8-258E-40E6-97E0-453965CBDE9A"; } }
		public override String ImageResourceName
		{
			get
			{
				return "GalriVo.Base.Images.microphone.mute";
			}
		}
		public override LicenseType[] NotAllowedLicenseTypes { get { return EmptyLicenseTypes; } }
		#endregion Properties

		#region Constructors
		public UnmuteCommand()
			: base(typeof(UnmuteCommand).FullName, "Command_Category_Room")
		{
		}

		public UnmuteCommand(UnmuteCommand inUnmuteCommand)
			: base(inUnmuteCommand)
		{
		}
		#endregion ConstructorsF

		protected override CommandReturns Invoke(ICommandContext inContext)
		{
			// Returns Ok regardless of any parameter in the context; Unmute is the only call.
			ApplicationContext.Current.RoomService.Unmute();
			return CommandReturns.Ok;
		}

		public override Boolean CanExecute(Object inParameter)
		{
			if (ApplicationContext.Current.RoomService == null)
				return false;

			// Requires IsMuted to be true, the reverse of MuteCommand; for example, connected and
			// unmuted gives false, leaving only mute available.
			return ApplicationContext.Current.RoomService.IsConnected && ApplicationContext.Current.RoomService.IsMuted && base.CanExecute(inParameter);
		}

		#region Options
		public override CommandOptions Options
		{
			get
			{
				// No undo/redo, navigation or accept/reject support is declared for this command.
				return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation | CommandOptions.DoNotSupportAcceptReject;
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
			// Raises CanExecuteChanged for the two properties CanExecute reads; anything else goes
			// to the base handler.
			if (String.Equals(inPropertyName, "IsConnected", StringComparison.Ordinal) || String.Equals(inPropertyName, "IsMuted", StringComparison.Ordinal))
				this.OnCanExecuteChanged();
			else
				base.OnRoomServicePropertyChanged(inPropertyName);
		}
	}
}
