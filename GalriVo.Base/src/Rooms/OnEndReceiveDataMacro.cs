/*
 * Handler type for EndReceiveDataMacro; takes no arguments and returns nothing.
 */
namespace GalriVo.Base.Rooms
{
    public delegate void OnEndReceiveDataMacro();
}
