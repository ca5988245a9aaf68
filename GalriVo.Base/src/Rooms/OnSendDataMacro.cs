/*
 * Handler type for SendDataMacro; receives a single float progress value.
 */
namespace GalriVo.Base.Rooms
{
    public delegate void OnSendDataMacro(float inProgress);
}
