namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Marks the units derived from other units by exponents.
    /// </summary>
    public interface IDerivedUnit
    {
    }
}
