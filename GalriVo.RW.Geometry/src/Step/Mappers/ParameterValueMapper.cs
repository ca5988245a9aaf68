/*
 * Maps a curve parameter value onto CurveParameterValue, storing the number through its raw setter
 * and returning it from Value; this mapper handles no name and no other field.
 */
namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class ParameterValueMapper : GalriVo.RW.Step.ItemMappers.ParameterValueBaseMapper<GalriVo.Geometry.Curves.CurveParameterValue>
    {
        protected override void SetValue(GalriVo.Geometry.Curves.CurveParameterValue inItem, System.Double inValue)
        {
            inItem.SetValueRaw(inValue);
        }

        protected override System.Double GetValue(GalriVo.Geometry.Curves.CurveParameterValue inItem)
        {
            return inItem.Value;
        }
    }
}
