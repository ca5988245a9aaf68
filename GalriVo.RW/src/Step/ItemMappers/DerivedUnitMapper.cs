/*
 * Backs the derived-unit mapping with the Elements list of DerivedUnit.
 */
using System.Collections.Generic;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class DerivedUnitMapper : DerivedUnitBaseMapper<DerivedUnit, DerivedUnitElement>
    {
        protected override void SetElements(DerivedUnit inItem, List<DerivedUnitElement> inElements)
        {
            inItem.Elements = inElements;
        }

        protected override void SetElement(DerivedUnit inItem, int inIndix, DerivedUnitElement inElement)
        {
            // Writes into the list attached by SetElements. The index must lie within that list,
            // which the base sizes to the element count.
            inItem.Elements[inIndix] = inElement;
        }

        protected override List<DerivedUnitElement> GetElements(DerivedUnit inItem)
        {
            return inItem.Elements;
        }
    }
}
