using GalriVo.Core.Logs;
using GalriVo.Base.Editables;
using GalriVo.Base.Types;

namespace GalriVo.Base.Macros
{
    /// <summary>
    /// Represents a macro decorator.
    /// </summary>
    public interface IMacroDecorator : IMacro
    {
        /// <summary>
        /// Gets the decorated macro.
        /// </summary>
        IMacro DecoratedMacro { get; }
    }
}
