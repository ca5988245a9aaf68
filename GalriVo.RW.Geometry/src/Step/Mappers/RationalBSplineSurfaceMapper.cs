/*
 * Adds weight handling to the rational B-spline surface base mapper. The weights are stored as a
 * list of rows on a BSplineSurface, and that same CtrlWeightList property is returned when they
 * are asked for.
 */
using System.Collections.Generic;
using GalriVo.Geometry.Surfaces;
using GalriVo.RW.Step.ItemMappers;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class RationalBSplineSurfaceMapper : RationalBSplineSurfaceBaseMapper<BSplineSurface, BSplineSurface>
    {
        protected override void SetWeightsData(BSplineSurface inItem, List<List<double>> inWeightsData)
        {
            inItem.CtrlWeightList = inWeightsData;
        }

        protected override List<List<double>> GetWeightsData(BSplineSurface inItem)
        {
            return inItem.CtrlWeightList;
        }
    }
}
