namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the items a description attribute can describe.
    /// </summary>
    public interface DescriptionAttributeSelect
    {
    }
}
