/*
 * File item with two extension strings, a thumbnail that is itself an IStorageFile, and
 * CreateMacroAction.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;

namespace GalriVo.Base.Storages
{
    public interface IStorageFile : IStorageItem
    {
        string Ext { get; }

        string ReadFileExt { get; }

        IStorageFile Thumbnail { get; }

        IMacroAction CreateMacroAction();
    }
}
