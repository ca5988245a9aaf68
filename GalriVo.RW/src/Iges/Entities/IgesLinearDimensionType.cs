/*
 * Three dimension types; Undetermined is zero, so an unset field reads Undetermined.
 */
namespace GalriVo.RW.Iges.Entities
{
    public enum IgesLinearDimensionType
    {
        Undetermined = 0,
        Diameter = 1,
        Radius = 2
    }
}
