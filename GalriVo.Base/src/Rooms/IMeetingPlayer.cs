/*
 * Describes one meeting participant by read-only nickname, mute, speaking and RoomRoles values,
 * and extends INotifyPropertyChanged so bindings can subscribe; IMeetingManager's player events
 * hand these out.
 */
using System.ComponentModel;
using GalriVo.Core.Attributes;
using GalriVo.Core.Types;

namespace GalriVo.Base.Rooms
{
    public interface IMeetingPlayer : INotifyPropertyChanged
    {
        #region Property Nickname
        string Nickname { get; }

        #endregion Property Nickname

        #region Property IsMuted
        bool IsMuted { get; }

        #endregion Property Ismuted

        #region Property IsSpeaking

        bool IsSpeaking { get; }

        #endregion Property IsSpeaking

        #region Property Roles

        RoomRoles Roles { get; }
        #endregion Property Roles
    }
}
