namespace GalriVo.RW.Ifc.Items
{
    /// <summary>
    /// Select of the resource objects an external reference relationship relates.
    /// </summary>
    public interface IfcResourceObjectSelect
    {
    }
}
