namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Marks the named units that stand for one base dimension (length, mass, time...).
    /// </summary>
    public interface IDimensionUnit
    {
    }
}
