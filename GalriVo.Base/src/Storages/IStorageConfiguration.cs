/*
 * Editable settings for one storage: a fixed Guid identifier plus a settable path and name.
 * IStorageConnector.GenerateStorage turns one of these into an IStorage.
 */
using System;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;

namespace GalriVo.Base.Storages
{
    public interface IStorageConfiguration : IEditable
    {
        #region Property Identifier
        Guid Identifier { get; }

        #endregion Property Identifier

        #region Property Path

        string Path { get; set; }
        #endregion Property Path

        #region Property Name

        string Name { get; set; }
        #endregion Property Name
    }
}
