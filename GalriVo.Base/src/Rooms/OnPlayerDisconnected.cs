/*
 * Handler type for PlayerDisconnected; receives the IMeetingPlayer concerned, not the manager.
 */
namespace GalriVo.Base.Rooms
{
    public delegate void OnPlayerDisconnected(IMeetingPlayer inPlayer);
}
