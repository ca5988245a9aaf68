/*
 * Seven use flags numbered 0 to 6; an unset field holds Geometry, which is zero.
 */
namespace GalriVo.RW.Iges.Entities
{
    public enum IgesEntityUseFlag
    {
        Geometry = 0,
        Annotation = 1,
        Definition = 2,
        Other = 3,
        LogicalOrPositional = 4,
        Parametric2D = 5,
        ConstructionGeometry = 6
    }
}
