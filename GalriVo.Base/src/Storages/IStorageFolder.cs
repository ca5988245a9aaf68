/*
 * Folder item with a root flag, a parent folder and equality.
 */
using System;
using GalriVo.Base.Editables;

namespace GalriVo.Base.Storages
{
    public interface IStorageFolder : IStorageItem, IEquatable<IStorageFolder>
    {
        bool IsRoot { get; }

        IStorageFolder ParentFolder { get; }
    }
}
