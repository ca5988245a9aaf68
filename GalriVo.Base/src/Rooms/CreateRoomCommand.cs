/*
 * Command that creates a room through the application's room service, enabled only while the
 * service reports Status Connected and IsConnected is false. Invoke reads a CreateRoomParameter
 * from the command context and validates its room id and password with JoinRoomCommand's checks.
 * It then picks between the CreateRoom overload that takes an id and password and the one that
 * takes only the user name. Room service property changes re-evaluate CanExecute for the two
 * properties it reads.
 */
using System;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Licenses;
using GalriVo.Base.Properties;
using GalriVo.Core.Services;

namespace GalriVo.Base.Rooms
{
	public sealed class CreateRoomCommand : Command
	{
		#region Properties
		public override String Title { get { return Resources.Command_Room_Create; } }
		public override String ToolTip { get { return Resources.Command_Room_Create_Tooltip; } }
		public override String HelpId { get { return "BF1B18F0-2946-463B-9030-605F196E9F1D"; } }
		public override String ImageResourceName
		{
			get
			{
				return "GalriVo.Base.Images.create.meeting2";
			}
		}
		#endregion Properties

		#region Constructors
		public CreateRoomCommand() 
			:base(typeof(CreateRoomCommand).FullName, "Command_Category_Room")
		{
		}

		public CreateRoomCommand(CreateRoomCommand inCreateRoomCommand)
			: base(inCreateRoomCommand)
		{
		}
		#endregion ConstructorsF

		protected override CommandReturns Invoke(ICommandContext inContext)
		{
			// A missing parameter, or one of another type, is the only path that returns Error.
			CreateRoomParameter parameters = inContext.Parameter as CreateRoomParameter;
			if (parameters == null)
				return CommandReturns.Error;

			Boolean checkRoomId = JoinRoomCommand.CheckRoomId(parameters.RoomId);
			// The password is checked only when the id passed. Either failure sends the call to
			// the user-name-only overload, so Ok is returned whenever the parameter is present.
			Boolean checkRoomPwd = checkRoomId && JoinRoomCommand.CheckRoomPwd(parameters.RoomPassword);
			Boolean success = checkRoomId && checkRoomPwd;

			if(success)
				ApplicationContext.Current.RoomService.CreateRoom(parameters.UserName, parameters.RoomId, parameters.RoomPassword);
			else
				ApplicationContext.Current.RoomService.CreateRoom(parameters.UserName);

			return CommandReturns.Ok;
		}

		public override System.Boolean CanExecute(object inParameter)
		{
			IRoomService roomService = ApplicationContext.Current.RoomService;
			if (roomService == null)
				return false;

			if (roomService.Status != ServiceStatus.Connected)
				return false;

			// Requires IsConnected to be false, the opposite of the leave, mute and unmute
			// commands, before deferring to the base checks.
			return !roomService.IsConnected && base.CanExecute(inParameter);
		}

		#region Options
		public override CommandOptions Options
		{
			get
			{
				return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation | CommandOptions.DoNotSupportAcceptReject;
			}
		}
		#endregion Options

		#region Licensing
		protected override String GetSoftwareFeature()
		{
			return "Room";
		}
		#endregion Licensing

		protected override void OnRoomServicePropertyChanged(System.String inPropertyName)
		{
			// Both names match what CanExecute reads; any other change goes to the base handler.
			if (String.Equals(inPropertyName, "IsConnected", StringComparison.Ordinal)
				|| String.Equals(inPropertyName, "Status", StringComparison.Ordinal))
				this.OnCanExecuteChanged();
			else
				base.OnRoomServicePropertyChanged(inPropertyName);
		}

		#region Inner classes
		public class CreateRoomParameter
		{
			#region Properties
			public String UserName { get; set; }
			public String RoomId { get; set; }
			public String RoomPassword { get; set; }
			#endregion /// Properties

			#region Constructors
			/// <summary>
			/// Empty-string defaults keep unset fields non-null when they are handed to the id and
			/// password checks and to CreateRoom.
			/// </summary>
			public CreateRoomParameter()
			{
				this.UserName = String.Empty;
				this.RoomId = String.Empty;
				this.RoomPassword = String.Empty;
			}
			#endregion /// Constructors
		}
		#endregion /// Inner classes
	}
}
