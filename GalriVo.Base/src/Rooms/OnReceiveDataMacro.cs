/*
 * Handler type for ReceiveDataMacro; receives a single float progress value.
 */
namespace GalriVo.Base.Rooms
{
    public delegate void OnReceiveDataMacro(float inProgress);
}
