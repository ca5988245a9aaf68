/*
 * Handler type for ConnectionStateDescriptionChanged; receives only the sending IMeetingManager.
 */
namespace GalriVo.Base.Rooms
{
    public delegate void OnConnectionStateDecriptionChanged(IMeetingManager inSender);
}
