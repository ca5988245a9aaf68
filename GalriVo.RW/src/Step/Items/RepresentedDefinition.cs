namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the definitions a property definition representation represents.
    /// </summary>
    public interface RepresentedDefinition
    {
    }
}
