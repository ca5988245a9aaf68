namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of a product definition or a product definition relationship.
    /// </summary>
    public interface CharacterizedProductDefinition
    {
    }
}
