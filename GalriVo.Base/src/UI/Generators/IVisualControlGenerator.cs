namespace GalriVo.Base.UI.Generators
{
    /// <summary>
    /// Control generator for a visual; AssociatedType is the visual type it serves.
    /// </summary>
    public interface IVisualControlGenerator : IControlGenerator
    {
    }
}
