/*
 * Representation item with a description, usable as an id attribute select.
 */
namespace GalriVo.RW.Step.Items
{
    public class ProductCategory :
        RepresentationItem,
        IdAttributeSelect
    {
        public string Description { get; set; }
    }
}
