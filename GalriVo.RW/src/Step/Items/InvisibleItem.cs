namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the items an invisibility can hide.
    /// </summary>
    public interface InvisibleItem
    {
    }
}
