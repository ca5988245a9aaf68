using GalriVo.Base.Types;

namespace GalriVo.Base.RW.Serializers
{
    /// <summary>
    /// Defines a writable object that can write to a file.
    /// </summary>
    public interface IWritable : IKnownObject
    {
        /// <summary>
        /// Writes this object to the specified writer.
        /// </summary>
        /// <param name="inWriter">The writer.</param>
        long Write(IWriter inWriter);
    }
}
