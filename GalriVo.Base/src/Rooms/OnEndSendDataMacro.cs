/*
 * Handler type for EndSendDataMacro; takes no arguments and returns nothing.
 */
namespace GalriVo.Base.Rooms
{
    public delegate void OnEndSendDataMacro();
}
