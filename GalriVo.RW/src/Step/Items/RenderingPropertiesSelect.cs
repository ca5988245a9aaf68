namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the properties of a surface rendering (transparency, reflectance).
    /// </summary>
    public interface RenderingPropertiesSelect
    {
    }
}
