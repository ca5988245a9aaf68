using GalriVo.Core.Logs;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Macros
{
    /// <summary>
    /// Represents a macro action.
    /// </summary>
    public interface IMacroAction : IReferenceable
    {
        /// <summary>
        /// Gets a value indicating whether a macro action contains a given file.
        /// </summary>
        bool ContainsFile { get; }

        /// <summary>
        /// Gets the writer options.
        /// </summary>
        WriterOptions WriterOptions { get; }
    }
}
