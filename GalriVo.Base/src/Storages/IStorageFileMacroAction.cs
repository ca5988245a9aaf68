/*
 * Macro action that can also produce an IStorageFile through CreateStorageFile.
 */
using GalriVo.Base.Macros;

namespace GalriVo.Base.Storages
{
    public interface IStorageFileMacroAction: IMacroAction
    {
        IStorageFile CreateStorageFile();
    }
}
