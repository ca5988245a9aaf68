namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the values that trim a curve: a point or a parameter value.
    /// </summary>
    public interface TrimmingSelect
    {
    }
}
