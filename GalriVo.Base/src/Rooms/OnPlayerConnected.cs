/*
 * Handler type for PlayerConnected; receives the IMeetingPlayer concerned, not the manager.
 */
namespace GalriVo.Base.Rooms
{
    public delegate void OnPlayerConnected(IMeetingPlayer inPlayer);
}
