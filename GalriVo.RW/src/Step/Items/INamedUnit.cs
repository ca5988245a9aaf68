namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Marks the units that carry a name and dimensions (named_unit and its subtypes).
    /// </summary>
    public interface INamedUnit
    {
    }
}
