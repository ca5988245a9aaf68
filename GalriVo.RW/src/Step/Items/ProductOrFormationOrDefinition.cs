namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of a product, its formation or its definition.
    /// </summary>
    public interface ProductOrFormationOrDefinition
    {
    }
}
