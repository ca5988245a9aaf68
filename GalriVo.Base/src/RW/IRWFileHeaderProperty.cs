using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Core.RW;

namespace GalriVo.Base.RW
{
    /// <summary>
    /// A file header property that can be written to and read from a file (see
    /// <see cref="FileHeaderProperty{TValue}"/>).
    /// </summary>
    public interface IRWFileHeaderProperty : IFileHeaderProperty, IKnownObject, IWritable, IReadable, GalriVo.Base.Types.ICloneable
    {
    }
}
