/*
 * Declares the application room service, an IService that is also IDisposable and
 * INotifyPropertyChanged. It holds registered meeting managers and IMeetingConnection values,
 * repeats the room state and commands that IMeetingManager declares, and adds room creation, room
 * ID and password generation, macro reception, room info exchange as bytes, and preset saving.
 * Because it is IDisposable, whoever owns an instance should dispose it when done.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using GalriVo.Base.Macros;
using GalriVo.Base.Types;
using GalriVo.Core.RW;
using GalriVo.Core.Services;
using GalriVo.Core.Types;

namespace GalriVo.Base.Rooms
{
    public interface IRoomService : IService, IDisposable, INotifyPropertyChanged
    {
        #region Property MeetingManager

        /// <summary>
        /// Get-only; managers enter through RegistrerMeetingManager, and which registered one this
        /// returns is up to the implementation.
        /// </summary>
        IMeetingManager MeetingManager { get; }

        #endregion Property MeetingManager

        #region Property AutoConnect

        bool AutoConnect { get; set; }
        #endregion Property AutoConnect

        #region Property RoomName

        string RoomName { get; set; }

        #endregion Property RoomName

        #region Property IsConnected

        /// <summary>
        /// IsConnected, IsMuted and IsSpatialAudio are read-only; Mute, Unmute, SpatializeAudio and
        /// UnSpatializeAudio are the commands with matching names.
        /// </summary>
        bool IsConnected { get; }

        #endregion Property IsConnected

        #region Property IsMuted

        bool IsMuted { get; }

        #endregion Property IsMuted

        #region Property IsSpatialAudio

        bool IsSpatialAudio { get; }

        #endregion Property IsSpatialAudio

        #region Property Roles

        /// <summary>
        /// Uses the same RoomRoles flags as IMeetingManager.Roles and is settable here too.
        /// </summary>
        RoomRoles Roles { get; set; }
        #endregion Property Roles

        #region Property Play

        bool Play { get; set; }
        #endregion Property Play

        #region Property MeetingConnections

        IEnumerable<IMeetingConnection> MeetingConnections { get; }
        #endregion Property MeetingConnections

        #region Method RegisterMeetingManager(IMeetingManager)

        /// <summary>
        /// Register and unregister both return bool; false is the only failure signal the signature
        /// gives.
        /// </summary>
        bool RegistrerMeetingManager(IMeetingManager inMeetingManager);
        #endregion Method RegisterMeetingManager(IMeetingManager)

        #region Method UnregisterMeetingManager(IMeetingManager)

        bool UnregistrerMeetingManager(IMeetingManager inMeetingManager);
        #endregion Method UnregisterMeetingManager(IMeetingManager)

        #region Property CurrentMeetingConnection

        /// <summary>
        /// Settable; MeetingConnections beside it is the read-only enumeration of connections.
        /// </summary>
        IMeetingConnection CurrentMeetingConnection { get; set; }
        #endregion Property CurrentMeetingConnection

        #region Property RepositoryConnection

        Repositories.IRepositoryConnection RepositoryConnection { get; set; }

        #endregion Property RepositoryConnection

        #region Method GenerateRoomID()

        /// <summary>
        /// GenerateRoomID and GenerateRoomPassword take no arguments; the one-argument CreateRoom
        /// is the only create overload given no room name or password.
        /// </summary>
        string GenerateRoomID();
        #endregion Method GenerateRoomID()

        #region Method GenerateRoomPassword()

        string GenerateRoomPassword();
        #endregion Method GenerateRoomPassword()

        #region Method CreateRoom(string)

        void CreateRoom(string inUserName);
        #endregion Method CreateRoom(string)

        #region Method CreateRoom(string, string, string)

        void CreateRoom(string inUserName, string inRoomName, string inPassword);
        #endregion Method CreateRoom(string, string, string)

        #region Method JoinRoom(string, string, string)

        void JoinRoom(string inUserName, string inRoomName, string inPassword);
        #endregion Method JoinRoom(string, string, string)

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

        #region Method ReceiveMacro(byte[], cancellationToken, progress)

        /// <summary>
        /// Each ReceiveMacro overload takes a token and an IProgress&lt;ProgressValue&gt; yet
        /// returns void, so completion and cancellation are not reported through a return value.
        /// </summary>
        void ReceiveMacro(byte[] inBuffer, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
        #endregion Method ReceiveMacro(byte[], cancellationToken, progress)

        #region Method ReceiveMacro(Stream, cancellationToken, progress)

        void ReceiveMacro(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
        #endregion Method ReceiveMacro(Stream, cancellationToken, progress)

        #region Method ReceiveMacro(ILoadMacroTask, cancellationToken, progress)

        void ReceiveMacro(ILoadMacroTask inLoadMacroTask, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
        #endregion Method ReceiveMacro(ILoadMacroTask, cancellationToken, progress)

        #region Method SendRoomInfos()

        /// <summary>
        /// By type, SendRoomInfos and ReceiveRoomInfos form a pair: one returns a byte array and
        /// the other takes one.
        /// </summary>
        byte[] SendRoomInfos();
        #endregion Method SendRoomInfos()

        #region Method ReceiveRoomInfos(byte[])

        void ReceiveRoomInfos(byte[] inBuffer);
        #endregion Method ReceiveRoomInfos(byte[])

        #region Method SavePresets()

        void SavePresets();
        #endregion Method SavePresets()
    }
}
