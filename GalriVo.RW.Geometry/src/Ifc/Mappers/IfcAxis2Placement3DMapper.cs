/*
 * Maps IFC axis placements onto AssociativeFrameRef objects for a shared base mapper, which
 * creates the frame and then calls these setters and getters. The placement location becomes the
 * origin reference, the axis becomes the Z reference and the reference direction becomes the X
 * reference.
 */
using GalriVo.Geometry;
using GalriVo.Base.Geometry;
using GalriVo.RW.Ifc.ItemMappers;

namespace GalriVo.RW.Geometry.Ifc.Mappers;

/// <summary>
/// Mapper pour les Frames de GalriVo
/// </summary>
internal class IfcAxis2Placement3DMapper : IfcAxis2Placement3DBaseMapper<AssociativeFrameRef, PointRef, UnitVectorRef>
{
    protected override AssociativeFrameRef Instanciate(string inSyntax)
    {
        AssociativeFrameRef item = base.Instanciate(inSyntax);
        // A newly created frame has its Y reference cleared, so only the origin, Z and X come from
        // the IFC data.
        item.SetVyRef(null, false);
        return item;
    }

    protected override void SetLocation(AssociativeFrameRef inItem, PointRef inLocation)
    {
        inItem.SetPoRef(inLocation, false);
    }

    protected override void SetAxis(AssociativeFrameRef inItem, UnitVectorRef inAxis)
    {
        // An omitted axis falls back to the global Z unit vector, as IFC defaults it, so GetAxis
        // later returns that vector rather than null.
        inItem.SetVzRef(inAxis != null ? inAxis : new UnitVectorRef(UnitVector.VZ), false);
    }

    protected override void SetRefDirection(AssociativeFrameRef inItem, UnitVectorRef inRefDirection)
    {
        // An omitted reference direction likewise becomes the global X unit vector.
        inItem.SetVxRef(inRefDirection != null ? inRefDirection : new UnitVectorRef(UnitVector.VX), false);
    }

    protected override PointRef GetLocation(AssociativeFrameRef inItem)
    {
        return inItem.PoRef;
    }

    protected override UnitVectorRef GetAxis(AssociativeFrameRef inItem)
    {
        return inItem.VzRef;
    }

    protected override UnitVectorRef GetRefDirection(AssociativeFrameRef inItem)
    {
        return inItem.VxRef;
    }

}
