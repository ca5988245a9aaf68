/*
 * Solid models add no members beyond GeometricRepresentationItem.
 */
namespace GalriVo.RW.Step.Items
{
    public class SolidModel : GeometricRepresentationItem
    {
        
    }
}
