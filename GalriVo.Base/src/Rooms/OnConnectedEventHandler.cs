/*
 * Handler type for Connected; receives the IMeetingManager passed as sender.
 */
namespace GalriVo.Base.Rooms
{
    public delegate void OnConnectedEventHandler(IMeetingManager inSender);
}
