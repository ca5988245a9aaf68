/*
 * Names and describes an aspect of a product definition shape and can serve as an
 * IdAttributeSelect; all references start null and ProductDefinitional starts false.
 */
namespace GalriVo.RW.Step.Items
{
    public class ShapeAspect<TProductDefinitionShape> : IdAttributeSelect where TProductDefinitionShape : class
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public TProductDefinitionShape OfShape { get; set; }
        public bool ProductDefinitional { get; set; }

        public ShapeAspect()
        {
            Name = null;
            Description = null;
            OfShape = null;
            ProductDefinitional = false;
        }
    }
}
