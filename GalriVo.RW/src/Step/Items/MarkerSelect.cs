namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the markers of a point style.
    /// </summary>
    public interface MarkerSelect
    {
    }
}
