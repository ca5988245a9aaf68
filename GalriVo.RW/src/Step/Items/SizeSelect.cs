namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the values giving a size (a length measure or a measure with unit).
    /// </summary>
    public interface SizeSelect
    {
    }
}
