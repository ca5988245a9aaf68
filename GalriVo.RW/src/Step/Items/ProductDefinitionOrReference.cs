namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the product definitions an assembly usage relates.
    /// </summary>
    public interface ProductDefinitionOrReference
    {
    }
}
