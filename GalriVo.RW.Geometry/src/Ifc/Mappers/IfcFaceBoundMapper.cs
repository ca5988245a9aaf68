/*
 * Maps both IFC face bound entities onto one FaceBound type, recording whether the bound is outer
 * and turning the IFC orientation into the item's reversed flag. Reading goes through Instanciate,
 * which tags the bound type from the entity name. Writing goes through GetSyntax, which picks the
 * entity name back from that tag.
 */
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Loops;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.ItemMappers;

namespace GalriVo.RW.Geometry.Ifc.Mappers
{
    internal class IfcFaceBoundMapper : IfcFaceBoundBaseMapper<FaceBound, Loop>
    {

        /// <summary>
        /// Index 0 is the plain bound and index 1 the outer bound; GetSyntax and Instanciate both
        /// rely on this order.
        /// </summary>
        private static readonly string[] syntaxes = new[] { "IFCFACEBOUND", "IFCFACEOUTERBOUND" };

        public override string[] GetSyntaxes() => syntaxes;

        protected override string GetSyntax(FaceBound inItem)
        {
            // Every type other than Outer, including Unknown, is written as a plain IFCFACEBOUND.
            if (inItem.BoundType != FaceBound.FaceBoundType.Outer)
                return syntaxes[0];
            return syntaxes[1];
        }

        protected override FaceBound Instanciate(string inSyntax)
        {
            FaceBound bound = base.Instanciate(inSyntax);
            // Example: reading IFCFACEOUTERBOUND tags the bound Outer, so it is written back as
            // IFCFACEOUTERBOUND. A plain bound is tagged Unknown and written back as IFCFACEBOUND.
            bound.SetBoundType(inSyntax == syntaxes[1] ? FaceBound.FaceBoundType.Outer : FaceBound.FaceBoundType.Unknown,false);
            return bound;
        }

        protected override void SetBound(FaceBound inItem, Loop inBound)
        {
            inItem.SetBound(inBound, false);
        }

        protected override void SetOrientation(FaceBound inItem, bool inOrientation)
        {
            // An IFC orientation of true means not reversed, so the flag is stored negated here
            // and negated again in GetOrientation.
            inItem.SetIsReversed(!inOrientation, false);
        }

        protected override Loop GetBound(FaceBound inItem)
        {
            return inItem.Bound;
        }

        protected override bool GetOrientation(FaceBound inItem)
        {
            return !inItem.IsReversed;
        }
    }
}
