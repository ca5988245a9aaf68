/*
 * Describes a product's shape as a property definition. It carries two public assembly fields,
 * which nothing here fills, and resolves its user name and description through the linked
 * definition when there is one.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.Types;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Representations;

namespace GalriVo.RW.Geometry.Step.Items
{
    public class ProductDefinitionShape : PropertyDefinition, ShapeDefinition, PropertyOrShapeSelect, CharacterizedDefinition
    {
        public AssembliesAssembly AssembliesAssembly;
        public IAssembly ShapesAssembly;

        public ProductDefinitionShape() : base()
        {}

        /// <summary>
        /// Takes the linked Definition's user name and falls back to this item's own Name only when
        /// Definition is null.
        /// </summary>
        public string GetUserName()
            => Definition != null ? Definition.GetUserName() : Name;
        public string GetUserDescr()
            => Definition != null ? Definition.GetUserDescr() : Description;
    }
}
