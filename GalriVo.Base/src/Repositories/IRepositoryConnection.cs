/*
 * Declares an editable repository connection that names its repository type, saves itself to bytes
 * or a stream, builds a storage connector configuration and copies itself.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.Storages;
using GalriVo.Core.Types;
using System;
using System.IO;
using System.Threading;

namespace GalriVo.Base.Repositories
{
    public interface IRepositoryConnection : IEditable
    {
        Type RepositoryType { get; }

        byte[] Save(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

        bool Save(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

        IStorageConnectorConfiguration CreateStorageConnectorConfiguration();

        IRepositoryConnection Copy();
    }
}
