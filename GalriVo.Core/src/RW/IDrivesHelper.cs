/*
 * A helper whose only member returns drives as a Drive array.
 */
namespace GalriVo.Core.RW
{
    public interface IDrivesHelper : Helpers.IHelper
    {
        Drive[] GetDrives();
    }
}
