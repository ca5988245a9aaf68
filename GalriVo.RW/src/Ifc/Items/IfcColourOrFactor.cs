namespace GalriVo.RW.Ifc.Items
{
    /// <summary>
    /// Select of a colour or a normalised ratio factor of a surface rendering.
    /// </summary>
    public interface IfcColourOrFactor
    {
    }
}
