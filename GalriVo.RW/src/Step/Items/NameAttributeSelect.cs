namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the items a name attribute can name.
    /// </summary>
    public interface NameAttributeSelect
    {
    }
}
