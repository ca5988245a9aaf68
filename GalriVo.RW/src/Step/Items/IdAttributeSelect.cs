namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the items an id attribute can identify.
    /// </summary>
    public interface IdAttributeSelect
    {
    }
}
