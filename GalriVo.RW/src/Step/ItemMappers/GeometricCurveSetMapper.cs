/*
 * Fixes the element type of curve sets to GeometricSetSelect.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class GeometricCurveSetMapper : GeometricCurveSetMapper<GeometricSetSelect>
    { }
}
