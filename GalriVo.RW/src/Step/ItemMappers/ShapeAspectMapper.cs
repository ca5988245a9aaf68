/*
 * Concrete SHAPE_ASPECT mapper for ShapeAspect<ProductDefinitionShape>. It implements the name
 * accessors for the named-item base and the description, shape and flag accessors for the
 * shape-aspect base, each as a direct property read or write.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class ShapeAspectMapper : ShapeAspectBaseMapper<ShapeAspect<ProductDefinitionShape>, ProductDefinitionShape>
    {
        /// <summary>
        /// SetName and GetName are not declared in the shape-aspect base, so they serve the
        /// named-item base, whose Read runs before the description is read.
        /// </summary>
        protected override void SetName(ShapeAspect<ProductDefinitionShape> inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetDescription(ShapeAspect<ProductDefinitionShape> inItem, string inDescription)
        {
            inItem.Description = inDescription;
        }

        protected override void SetOfShape(ShapeAspect<ProductDefinitionShape> inItem, ProductDefinitionShape inOfShape)
        {
            inItem.OfShape = inOfShape;
        }

        protected override void SetProductDefinitional(ShapeAspect<ProductDefinitionShape> inItem, bool inProductDefinitional)
        {
            inItem.ProductDefinitional = inProductDefinitional;
        }

        protected override string GetName(ShapeAspect<ProductDefinitionShape> inItem)
        {
            return inItem.Name;
        }

        protected override string GetDescription(ShapeAspect<ProductDefinitionShape> inItem)
        {
            return inItem.Description;
        }

        protected override ProductDefinitionShape GetOfShape(ShapeAspect<ProductDefinitionShape> inItem)
        {
            return inItem.OfShape;
        }

        protected override bool GetProductDefinitional(ShapeAspect<ProductDefinitionShape> inItem)
        {
            return inItem.ProductDefinitional;
        }
    }
}
