/*
 * Two values: Open 0, which is the default, and Closed 1.
 */
namespace GalriVo.RW.Step.Items
{
    public enum Open_Closed
    {
        Open = 0,
        Closed = 1
    }
}
