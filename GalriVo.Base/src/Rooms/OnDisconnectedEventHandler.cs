/*
 * Handler type for Disconnected; receives the IMeetingManager passed as sender.
 */
namespace GalriVo.Base.Rooms
{
    public delegate void OnDisconnectedEventHandler(IMeetingManager inSender);
}
