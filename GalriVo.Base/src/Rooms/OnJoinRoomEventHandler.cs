/*
 * Handler type for JoinRoom; receives the IMeetingManager passed as sender.
 */
namespace GalriVo.Base.Rooms
{
    public delegate void OnJoinRoomEventHandler(IMeetingManager inSender);
}
