namespace GalriVo.RW.Ifc.Items
{
    /// <summary>
    /// Marks the measure values of an IfcValue.
    /// </summary>
    public interface IfcMeasureValue
    {
    }
}
