/*
 * Two rotation values: Horizontal 0, the default, and Vertical 1.
 */
namespace GalriVo.RW.Iges.Entities
{
    public enum IgesTextRotationType
    {
        Horizontal = 0,
        Vertical = 1
    }
}
