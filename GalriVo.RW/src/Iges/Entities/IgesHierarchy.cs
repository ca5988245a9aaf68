/*
 * Three hierarchy modes valued 0 to 2; GlobalTopDown is the zero default.
 */
namespace GalriVo.RW.Iges.Entities
{
    public enum IgesHierarchy
    {
        GlobalTopDown = 0,
        GlobalDefer = 1,
        UseHierarchyProperty = 2
    }
}
