namespace GalriVo.Network.Mettings
{
	/// <summary>
	/// Kind of a meeting packet: the first byte of every packet the meeting server and its clients exchange.
	/// </summary>
	/// <remarks>
	/// The server answers most messages with the byte it received (the reply writer starts with it), so the
	/// names the clients use for a kind are aliases of the names the server switches on: Diag is SeeMeeting,
	/// Moving is Transform, Disconnect is UserDisconnect, CreateMetting is CreateRoom, JoinMetting is JoinRoom.
	/// A recorded macro is relayed with the byte its <see cref="MacroType"/> writes, so MacroMeeting is
	/// SendBlockManutilatePrimitive and RepositoryMetting is SendTableManutilatePrimitive.
	/// No kind uses 1: the server sends that byte alone to a peer that has just connected
	/// (MettingServer.ConnectionOkMessage).
	/// </remarks>
	public enum MessageType : byte
	{
		/// <summary>
		/// Head and hands pose of a user, relayed to the other users of the meeting.
		/// </summary>
		Transform = 0,

		/// <summary>
		/// A user leaves the meeting; the other users receive its identifier.
		/// </summary>
		UserDisconnect = 2,

		/// <summary>
		/// Creates a meeting (answered by <see cref="RoomCreated"/>, or <see cref="Launch"/> on failure).
		/// </summary>
		CreateRoom = 3,

		/// <summary>
		/// Answer to <see cref="CreateRoom"/>: status, server identifier, repository port and https flag.
		/// </summary>
		RoomCreated = 4,

		/// <summary>
		/// Joins an existing meeting.
		/// </summary>
		JoinRoom = 5,

		/// <summary>
		/// Status of a creation or a join (0 good launch, 1 creation failed, 2 join failed).
		/// </summary>
		Launch = 6,

		/// <summary>
		/// A user joined the meeting: its name and id.
		/// </summary>
		Join = 7,

		/// <summary>
		/// New roles of the receiving user.
		/// </summary>
		ChangeRoomRoles = 8,

		/// <summary>
		/// Asks the animator to change the pixel ratio for a user.
		/// </summary>
		ChangePixelRatio = 9,

		/// <summary>
		/// Diagnostic: server start time, then every meeting with its users and roles; the password field is sent empty.
		/// </summary>
		SeeMeeting = 10,

		/// <summary>
		/// Room information buffer, kept by the meeting and sent to users who join later.
		/// </summary>
		SendRoomInfosBuffer = 11,

		/// <summary>
		/// Repository connection buffer, kept by the meeting and sent to users who join later.
		/// </summary>
		SendUserRepositoryConnectionBuffer = 12,

		/// <summary>
		/// A block manipulation macro, recorded as a <see cref="MacroType.BlockManutilate"/> macro and relayed.
		/// </summary>
		SendBlockManutilatePrimitive = 13,

		/// <summary>
		/// A table manipulation macro, recorded as a <see cref="MacroType.TableManutilate"/> macro and relayed.
		/// </summary>
		SendTableManutilatePrimitive = 14,

		/// <summary>
		/// Asks for the list of meetings (answered by <see cref="SendRooms"/>).
		/// </summary>
		GetRooms = 15,

		/// <summary>
		/// The list of meetings: count, then name of each and an empty password field.
		/// </summary>
		SendRooms = 16,

		/// <summary>
		/// A recorded <see cref="MacroType.Normal"/> macro.
		/// </summary>
		MacroMeeting = SendBlockManutilatePrimitive,

		/// <summary>
		/// A recorded <see cref="MacroType.Repository"/> macro.
		/// </summary>
		RepositoryMetting = SendTableManutilatePrimitive,

		/// <summary>
		/// Client name of <see cref="SeeMeeting"/>.
		/// </summary>
		Diag = SeeMeeting,

		/// <summary>
		/// Client name of <see cref="Transform"/>.
		/// </summary>
		Moving = Transform,

		/// <summary>
		/// Client name of <see cref="UserDisconnect"/>.
		/// </summary>
		Disconnect = UserDisconnect,

		/// <summary>
		/// Client name of <see cref="CreateRoom"/>.
		/// </summary>
		CreateMetting = CreateRoom,

		/// <summary>
		/// Client name of <see cref="JoinRoom"/>.
		/// </summary>
		JoinMetting = JoinRoom,
	}
}
