/*
 * Declares what a meeting backend offers: local user state (roles, name, room ID and password,
 * connection, mute and progress flags), commands to connect into a new or existing room, leave,
 * animate, mute and spatialize audio, and send macros, plus events that report back. Apart from
 * SendMeetingListRequest, every command returns void, so callers learn outcomes only from events
 * and state properties. Connection and room events pass the IMeetingManager as sender, so one
 * handler can serve several managers. IRoomService exposes one manager as its MeetingManager.
 */
using GalriVo.Base.Macros;

namespace GalriVo.Base.Rooms
{
    public interface IMeetingManager
    {
        #region Property Roles

        /// <summary>
        /// RoomRoles is a Flags enum, so roles combine: Creator | Animator is 1 | 2 = 3. Owner and
        /// IsAnimator are other names for Creator (1) and Animator (2), so they test the same bits.
        /// </summary>
        RoomRoles Roles { get; set; }

        #endregion Property Roles

        #region Property IsMuted

        bool IsMuted { get; }

        #endregion Property IsMuted

        #region Property ConnexionStateDescription

        /// <summary>
        /// Settable; the ConnectionStateDescriptionChanged handler receives only the manager, so
        /// handlers must read the new text from this property.
        /// </summary>
        string ConnexionStateDescription { get; set; }

        #endregion Property ConnexionStateDescription

        #region Property UserName

        string UserName { get; set; }

        #endregion Property UserName

        #region Property RoomID

        string RoomID { get; }

        #endregion Property RoomID

        #region Property RoomPassword

        string RoomPassword { get; }

        #endregion Property RoomPassword

        #region Property IsConnected

        bool IsConnected { get; }
        #endregion Property IsConnected

        #region Property InProgress

        bool InProgress { get; }

        #endregion Property InProgress

        /// <summary>
        /// The returned IMeetingConnection carries a ManagerType and a CanConnect flag.
        /// </summary>
        IMeetingConnection CreateDefaultConnection();

        #region Property CanUserCreateConnection

        bool CanUserCreateConnection { get; }
        #endregion Property CanUserCreateConnection

        #region Property CanGetMeetingList

        bool CanGetMeetingList { get; }
        #endregion Property CanGetMeetingList

        /// <summary>
        /// Returns only a bool, so no list comes back from this call; the only member carrying
        /// MeetingDescription values is the ReceiveMeetingList event.
        /// </summary>
        bool SendMeetingListRequest(string inHost, int inPort);

        #region Event Connected

        event OnConnectedEventHandler Connected;
        #endregion Event Connected

        #region Event Disconnected

        event OnDisconnectedEventHandler Disconnected;
        #endregion Event Disconnected

        #region Event JoinRoom

        event OnJoinRoomEventHandler JoinRoom;
        #endregion Event JoinRoom

        #region Event LeftRoom

        event OnLeftRoomEventHandler LeftRoom;
        #endregion Event LeftRoom

        #region Event ConnectionStateDescriptionChanged

        event OnConnectionStateDecriptionChanged ConnectionStateDescriptionChanged;
        #endregion Event ConnectionStateDescriptionChanged

        #region Event StartSendDataMacro

        /// <summary>
        /// Macro transfer events come in threes: start and end handlers take no arguments and the
        /// middle one takes a float, so no handler receives the macro itself.
        /// </summary>
        event OnStartSendDataMacro StartSendDataMacro;
        #endregion Event StartSendDataMacro

        #region Event SendDataMacro

        event OnSendDataMacro SendDataMacro;
        #endregion Event SendDataMacro

        #region Event EndSendDataMacro

        event OnEndSendDataMacro EndSendDataMacro;
        #endregion Event EndSendDataMacro

        #region Event StartReceiveDataMacro

        event OnStartReceiveDataMacro StartReceiveDataMacro;
        #endregion Event StartReceiveDataMacro

        #region Event ReceiveDataMacro

        event OnReceiveDataMacro ReceiveDataMacro;
        #endregion Event ReceiveDataMacro

        #region Event EndReceiveDataMacro

        event OnEndReceiveDataMacro EndReceiveDataMacro;
        #endregion Event EndReceiveDataMacro

        #region Event ReceiveMeetingList

        event OnReceiveMeetingList ReceiveMeetingList;
        #endregion Event ReceiveMeetingList

        #region Event PlayerConnected

        /// <summary>
        /// Player events pass the IMeetingPlayer, not the manager.
        /// </summary>
        event OnPlayerConnected PlayerConnected;
        #endregion Event PlayerConnected

        #region Event PlayerDisconnected

        event OnPlayerDisconnected PlayerDisconnected;
        #endregion Event PlayerDisconnected

        #region Method ConnectAndCreateRoom(string, string, string)

        void ConnectAndCreateRoom(string inUserName, string inRoomName, string inPassword);
        #endregion Method ConnectAndCreateRoom(string, string, string)

        #region Method ConnectAndJoinRoom(string, string, string)

        void ConnectAndJoinRoom(string inUserName, string inRoomName, string inPassword);
        #endregion Method ConnectAndJoinRoom(string, string, string)

        #region Method LeaveRoom()

        void LeaveRoom();
        #endregion Method LeaveRoom()

        #region Method AnimateRoom()

        void AnimateRoom();
        #endregion Method AnimateRoom()

        #region Method Mute()

        void Mute();
        #endregion Method Mute()

        #region Method Unmute()

        void Unmute();
        #endregion Method Unmute()

        #region Method SpatializeAudio()

        void SpatializeAudio();
        #endregion Method SpatializeAudio()

        #region Method UnSpatializeAudio()

        void UnSpatializeAudio();
        #endregion Method UnSpatializeAudio()

        #region Method SendMacro(IMacro)

        void SendMacro(IMacro inMacro);
        #endregion Method SendMacro(IMacro)

        #region Method SendRequestBecomeAnimator()

        void SendRequestBecomeAnimator();
        #endregion Method SendRequestBecomeAnimator()
    }
}
