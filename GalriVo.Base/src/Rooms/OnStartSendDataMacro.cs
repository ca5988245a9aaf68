/*
 * Handler type for StartSendDataMacro; takes no arguments and returns nothing.
 */
namespace GalriVo.Base.Rooms
{
    public delegate void OnStartSendDataMacro();
}
