/*
 * Maps both the general and the faceted IFC brep entities onto one ManifoldSolidBrep. It records
 * which entity was read in IsFaceted and picks the entity name from that flag when writing. After
 * reading, it also takes a color from styling.
 */
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Loops;
using GalriVo.Geometry.Shapes;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Geometry.Ifc.Extensions;
using GalriVo.RW.Ifc.ItemMappers;

namespace GalriVo.RW.Geometry.Ifc.Mappers
{
    internal class IfcManifoldSolidBrepMapper : IfcManifoldSolidBrepBaseMapper<ManifoldSolidBrep, ClosedShape>
    {

        /// <summary>
        /// Index 0 is the general brep and index 1 the faceted one; GetSyntax and Instanciate rely
        /// on this order.
        /// </summary>
        private static readonly string[] syntaxes = new[] { "IFCMANIFOLDSOLIDBREP", "IFCFACETEDBREP" };

        public override string[] GetSyntaxes() => syntaxes;

        protected override string GetSyntax(ManifoldSolidBrep inItem)
        {
            // A brep not marked faceted is written as IFCMANIFOLDSOLIDBREP.
            if (!inItem.IsFaceted)
                return syntaxes[0];
            return syntaxes[1];
        }

        protected override ManifoldSolidBrep Instanciate(string inSyntax)
        {
            ManifoldSolidBrep item = base.Instanciate(inSyntax);
            // Example: reading IFCFACETEDBREP sets IsFaceted to true, so GetSyntax later writes
            // IFCFACETEDBREP again. Any other syntax gives false.
            item.IsFaceted = inSyntax == syntaxes[1];
            return item;
        }

        protected override void SetOuter(ManifoldSolidBrep inItem, ClosedShape inOuter)
        {
            inItem.SetOuter(inOuter, false);
        }

        protected override void AfterReadingFileTyped(int inId, ManifoldSolidBrep inItem, IBinder inBinder, Express.ExpressFile inFile)
        {
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);

            // Runs after the base step and uses the entity id and the binder to find styling for
            // this solid.
            inItem.SetColorFromStyledItem(inId, inBinder);
        }

        protected override ClosedShape GetOuter(ManifoldSolidBrep inItem)
        {
            return inItem.Outer;
        }
    }
}
