/*
 * Stores a derived unit element's NamedUnit and double exponent in the Unit and Exponent
 * properties of DerivedUnitElement, giving the base mapper its concrete hooks.
 */
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class DerivedUnitElementMapper : DerivedUnitElementBaseMapper<DerivedUnitElement, NamedUnit>
    {
        /// <summary>
        /// Receives the unit already cast by the binder callback in the base Read.
        /// </summary>
        protected override void SetUnit(DerivedUnitElement inItem, NamedUnit inUnit)
        {
            inItem.Unit = inUnit;
        }

        protected override void SetExponent(DerivedUnitElement inItem, double inExponent)
        {
            inItem.Exponent = inExponent;
        }

        protected override NamedUnit GetUnit(DerivedUnitElement inItem)
        {
            return inItem.Unit;
        }

        protected override double GetExponent(DerivedUnitElement inItem)
        {
            return inItem.Exponent;
        }
    }
}
