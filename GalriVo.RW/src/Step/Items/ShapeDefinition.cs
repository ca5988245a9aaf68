namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the definitions a shape can have.
    /// </summary>
    public interface ShapeDefinition
    {
    }
}
