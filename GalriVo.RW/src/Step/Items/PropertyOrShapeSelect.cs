namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of a property definition or a product definition shape.
    /// </summary>
    public interface PropertyOrShapeSelect
    {
    }
}
