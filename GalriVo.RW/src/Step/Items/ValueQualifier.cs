namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Marks the qualifiers of a measure value.
    /// </summary>
    public interface ValueQualifier
    {
    }
}
