/*
 * Maps IFC circles onto CircleCurve for a shared base mapper: the placement becomes the curve
 * frame, and the radius passes through unchanged in both directions.
 */
using GalriVo.Geometry;
using GalriVo.Geometry.Curves;
using GalriVo.RW.Ifc.ItemMappers;

namespace GalriVo.RW.Geometry.Ifc.Mappers;

/// <summary>
/// Mapper pour les Circles de GalriVo
/// </summary>
internal class IfcCircleMapper : IfcCircleBaseMapper<CircleCurve, FrameRef>
{
    #region IfcCircleBaseMapper<CircleCurve, FrameRef>

    protected override void SetPosition(CircleCurve inItem, FrameRef inPosition)
    {
        // Values read from the file are stored through the raw setters, while the getters return
        // the curve's current frame and radius for writing.
        inItem.SetFrameRaw(inPosition);
    }

    protected override void SetRadius(CircleCurve inItem, double inRadius)
    {
        inItem.SetRadiusRaw(inRadius);
    }

    protected override FrameRef GetPosition(CircleCurve inItem)
    {
        return inItem.Frame;
    }

    protected override double GetRadius(CircleCurve inItem)
    {
        return inItem.Radius;
    }

    #endregion  IfcCircleBaseMapper<CircleCurve, FrameRef>
}
