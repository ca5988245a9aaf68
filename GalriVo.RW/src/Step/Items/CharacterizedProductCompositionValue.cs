namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the values of a product composition.
    /// </summary>
    public interface CharacterizedProductCompositionValue
    {
    }
}
