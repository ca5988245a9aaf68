using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.RW
{
    /// <summary>
    /// A file header property that can be cloned and written to and read from a file header.
    /// </summary>
    public interface IRWFileHeaderProperty : GalriVo.Core.RW.IFileHeaderProperty, ICloneable, IWritable, IReadable
    {
    }
}
