using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers;

/// <summary>
/// Stores coordinates in the item's Coordinates array; indices 0 to 2 must exist there. A point
/// read with two coordinates then keeps only the first two.
/// </summary>
internal class IfcCartesianPointMapper : IfcCartesianPointBaseMapper<IfcCartesianPoint>
{
    protected override void SetValues(IfcCartesianPoint inItem, double inX, double inY, double inZ)
    {
        inItem.Coordinates[0] = inX;
        inItem.Coordinates[1] = inY;
        inItem.Coordinates[2] = inZ;
    }

    protected override double GetX(IfcCartesianPoint inItem)
    {
        return inItem.Coordinates[0];
    }

    protected override double GetY(IfcCartesianPoint inItem)
    {
        return inItem.Coordinates[1];
    }

    protected override double GetZ(IfcCartesianPoint inItem)
    {
        return inItem.Coordinates[2];
    }

    protected override int GetDim(IfcCartesianPoint inItem)
    {
        return inItem.Coordinates.Length;
    }

    protected override void SetDim(IfcCartesianPoint inItem, int inDim)
    {
        if (inDim == 2)
        {
            inItem.Coordinates = new[] { inItem.Coordinates[0], inItem.Coordinates[1] };
        }
    }
}
