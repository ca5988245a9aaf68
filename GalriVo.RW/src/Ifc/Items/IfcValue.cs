namespace GalriVo.RW.Ifc.Items
{
    /// <summary>
    /// Select of the values a measure with unit holds.
    /// </summary>
    public interface IfcValue
    {
    }
}
