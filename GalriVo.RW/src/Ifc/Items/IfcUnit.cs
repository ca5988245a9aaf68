namespace GalriVo.RW.Ifc.Items
{
    /// <summary>
    /// Select of the units a unit assignment holds.
    /// </summary>
    public interface IfcUnit
    {
    }
}
