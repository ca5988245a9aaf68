/*
 * Maps a rational B-spline's weight data onto a BSplineCurve, storing it in and reading it from
 * the curve's CtrlWeightList. The same curve type serves as both type arguments of the base
 * mapper.
 */
using GalriVo.Geometry.Curves;
using GalriVo.RW.Step.ItemMappers;
using System.Collections.Generic;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class RationalBSplineCurveMapper: RationalBSplineCurveBaseMapper<BSplineCurve, BSplineCurve>
    {
        protected override void SetWeightsData(BSplineCurve inItem, List<double> inWeightsData)
        {
            inItem.CtrlWeightList = inWeightsData;
        }


        protected override List<double> GetWeightsData(BSplineCurve inItem)
        {
            return inItem.CtrlWeightList;
        }
    }
}
