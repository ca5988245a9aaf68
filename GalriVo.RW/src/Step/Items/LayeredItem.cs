namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the items a presentation layer can hold.
    /// </summary>
    public interface LayeredItem
    {
    }
}
