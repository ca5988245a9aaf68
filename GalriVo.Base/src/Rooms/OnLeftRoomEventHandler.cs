/*
 * Handler type for LeftRoom; receives the IMeetingManager passed as sender.
 */
namespace GalriVo.Base.Rooms
{
    public delegate void OnLeftRoomEventHandler(IMeetingManager inSender);
}
