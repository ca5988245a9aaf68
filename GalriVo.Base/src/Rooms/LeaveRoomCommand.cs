/*
 * Command that leaves the current room through the application's room service, enabled only while
 * the service exists and reports IsConnected.
 */
using System;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Licenses;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Rooms
{
	public sealed class LeaveRoomCommand : Command
	{
		#region Properties
		public override String Title { get { return Resources.Command_Room_Leave; } }
		public override String ToolTip { get { return Resources.Command_Room_Leave_Tooltip; } }
		public override String HelpId { get { return "635FB315-31E6-4DDF-88A2-1F176464AB7A"; } }
		public override String ImageResourceName
		{
			get
			{
				return "GalriVo.Base.Images.quit.meeting";
			}
		}
		/// <summary>
		/// Overrides the license type list with EmptyLicenseTypes.
		/// </summary>
		public override LicenseType[] NotAllowedLicenseTypes { get { return EmptyLicenseTypes; } }
		#endregion Properties

		#region Constructors
		public LeaveRoomCommand() 
			: base(typeof(LeaveRoomCommand).FullName, "Command_Category_Room")
		{
		}

		public LeaveRoomCommand(LeaveRoomCommand inLeaveRoomCommand)
			: base(inLeaveRoomCommand)
		{
		}
		#endregion ConstructorsF

		protected override CommandReturns Invoke(ICommandContext inContext)
		{
			ApplicationContext.Current.RoomService.LeaveRoom();
			return CommandReturns.Ok;
		}

		public override Boolean CanExecute(Object inParameter)
		{
			if (ApplicationContext.Current.RoomService == null)
				return false;

			// Enabled only while IsConnected is true and the base CanExecute also passes; the &&
			// skips the base call when not connected.
			return ApplicationContext.Current.RoomService.IsConnected && base.CanExecute(inParameter);
		}

		#region Options
		public override CommandOptions Options
		{
			get
			{
				// The flags declare the command unsupported for undo/redo, navigation and
				// accept/reject.
				return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation | CommandOptions.DoNotSupportAcceptReject;
			}
		}
		#endregion Options

		#region Licensing
		protected override String GetSoftwareFeature()
		{
			// Licensing feature key; the create command in this folder returns "Room" instead.
			return "System";
		}
		#endregion Licensing

		protected override void OnRoomServicePropertyChanged(String inPropertyName)
		{
			// Only IsConnected affects CanExecute here, so only that name raises
			// CanExecuteChanged; other names reach the base handler.
			if (String.Equals(inPropertyName, "IsConnected", StringComparison.Ordinal))
				this.OnCanExecuteChanged();
			else
				base.OnRoomServicePropertyChanged(inPropertyName);
		}
	}
}
