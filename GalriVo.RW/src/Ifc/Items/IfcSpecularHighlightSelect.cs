namespace GalriVo.RW.Ifc.Items
{
    /// <summary>
    /// Select of the specular exponent or roughness of a surface rendering.
    /// </summary>
    public interface IfcSpecularHighlightSelect
    {
    }
}
