using System;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Properties;
using GalriVo.Core.Services;

namespace GalriVo.Base.Rooms
{
	/// <summary>
	/// Joins an existing room with its id and password; needs the service itself to be connected
	/// while no room is joined yet.
	/// </summary>
	public sealed class JoinRoomCommand : Command
	{
		#region Properties
		public override String Title { get { return Resources.Command_Room_Join; } }
		public override String ToolTip { get { return Resources.Command_Room_Join_Tooltip; } }
		public override String ImageResourceName
		{
			get
			{
				return "GalriVo.Base.Images.join.meeting";
			}
		}
		#endregion Properties

		#region Constructors
		public JoinRoomCommand()
			: base(typeof(JoinRoomCommand).FullName, "Command_Category_Room")
		{
		}

		public JoinRoomCommand(JoinRoomCommand inJoinRoomCommand)
			: base(inJoinRoomCommand)
		{
		}
		#endregion Constructors

		protected override CommandReturns Invoke(ICommandContext inContext)
		{
			JoinRoomParameter parameters = inContext.Parameter as JoinRoomParameter;
			// A missing or wrong-typed parameter, or an id or password that fails its check,
			// returns Error without calling the service.
			if (parameters == null)
				return CommandReturns.Error;

			if (!CheckRoomId(parameters.RoomId) || !CheckRoomPwd(parameters.RoomPassword))
				return CommandReturns.Error;

			ApplicationContext.Current.RoomService.JoinRoom(parameters.UserName, parameters.RoomId, parameters.RoomPassword);
			return CommandReturns.Ok;
		}

		public override Boolean CanExecute(Object inParameter)
		{
			IRoomService roomService = ApplicationContext.Current.RoomService;
			if (roomService == null)
				return false;

			if (roomService.Status != ServiceStatus.Connected)
				return false;

			return !roomService.IsConnected && base.CanExecute(inParameter);
		}

		/// <summary>
		/// A room id is a non-empty text without white space.
		/// </summary>
		public static Boolean CheckRoomId(String inRoomId)
		{
			return IsNonEmptyWord(inRoomId);
		}

		/// <summary>
		/// A room password is a non-empty text without white space.
		/// </summary>
		public static Boolean CheckRoomPwd(String inRoomPassword)
		{
			return IsNonEmptyWord(inRoomPassword);
		}

		private static Boolean IsNonEmptyWord(String inText)
		{
			if (String.IsNullOrEmpty(inText))
				return false;

			foreach (Char c in inText)
			{
				if (Char.IsWhiteSpace(c))
					return false;
			}
			return true;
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

		protected override void OnRoomServicePropertyChanged(String inPropertyName)
		{
			// Both properties read by CanExecute trigger a refresh.
			if (String.Equals(inPropertyName, "IsConnected", StringComparison.Ordinal)
				|| String.Equals(inPropertyName, "Status", StringComparison.Ordinal))
				this.OnCanExecuteChanged();
			else
				base.OnRoomServicePropertyChanged(inPropertyName);
		}

		#region Inner classes
		public class JoinRoomParameter
		{
			#region Properties
			public String UserName { get; set; }
			public String RoomId { get; set; }
			public String RoomPassword { get; set; }
			#endregion Properties

			#region Constructors
			/// <summary>
			/// Every value starts as an empty string, never null.
			/// </summary>
			public JoinRoomParameter()
			{
				this.UserName = String.Empty;
				this.RoomId = String.Empty;
				this.RoomPassword = String.Empty;
			}
			#endregion Constructors
		}
		#endregion Inner classes
	}
}
