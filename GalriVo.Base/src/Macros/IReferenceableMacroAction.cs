namespace GalriVo.Base.Macros
{
    /// <summary>
    /// Represents a macro action on a referenceable object.
    /// </summary>
    /// <seealso cref="IEditableMacroAction" />
    public interface IReferenceableMacroAction : IEditableMacroAction
    {
    }
}
