/*
 * Handler type for StartReceiveDataMacro; takes no arguments and returns nothing.
 */
namespace GalriVo.Base.Rooms
{
    public delegate void OnStartReceiveDataMacro();
}
