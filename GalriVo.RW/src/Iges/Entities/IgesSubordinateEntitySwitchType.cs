/*
 * PhysicallyAndLogicallyDependent, 3, numerically equals 1 | 2, though the enum has no Flags
 * attribute.
 */
namespace GalriVo.RW.Iges.Entities
{
    public enum IgesSubordinateEntitySwitchType
    {
        Independent = 0,
        PhysicallyDependent = 1,
        LogicallyDependent = 2,
        PhysicallyAndLogicallyDependent = 3
    }
}
