/*
 * Concrete mapper that reads and writes the ParameterUnit property of
 * GeometricRepresentationContextWithParameter. It fixes the main item type to
 * RepresentationContext and the unit type to Unit.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class GeometricRepresentationContextWithParameterMapper : GeometricRepresentationContextWithParameterBaseMapper<GeometricRepresentationContextWithParameter, RepresentationContext, Unit>
    {
        /// <summary>
        /// Stores whatever the binder resolved, with no check.
        /// </summary>
        protected override void SetParameterUnit(GeometricRepresentationContextWithParameter inItem, Unit inParameterUnit)
        {
            inItem.ParameterUnit = inParameterUnit;
        }

        protected override Unit GetParameterUnit(GeometricRepresentationContextWithParameter inItem)
        {
            return inItem.ParameterUnit;
        }
    }
}
