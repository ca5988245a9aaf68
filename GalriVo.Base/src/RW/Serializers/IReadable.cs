using GalriVo.Base.Types;

namespace GalriVo.Base.RW.Serializers
{
    /// <summary>
    /// Defines a readable object that can read from a file.
    /// </summary>
    public interface IReadable : IKnownObject
    {
        /// <summary>
        /// Reads the specified binary reader.
        /// </summary>
        /// <param name="inReader">The binary reader.</param>
        void Read(IReader inReader);

        /// <summary>
        /// Finalizes the reading operation.
        /// </summary>
        /// <param name="inReader">The binary reader.</param>
        void AfterRead(IReader inReader);
    }
}
