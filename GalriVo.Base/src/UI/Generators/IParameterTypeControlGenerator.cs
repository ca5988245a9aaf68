namespace GalriVo.Base.UI.Generators
{
    /// <summary>
    /// Control generator for a parameter type; AssociatedType is the parameter type it serves.
    /// </summary>
    public interface IParameterTypeControlGenerator : IControlGenerator
    {
    }
}
