/*
 * Models a file's header as properties that can be looked up by identifier and saved, either as a
 * returned byte array or into a stream with a bool result.
 */
using System;
using System.Collections.Generic;

namespace GalriVo.Core.RW
{
    public interface IFileHeaderProperty
    {
        string Identifier { get; }
        Type PropertyType { get; }
        bool IsEmpty { get; }
        bool IsHidden { get; }

        string GetValueAsString();
    }

    public interface IFileHeader
    {
        IEnumerable<IFileHeaderProperty> Properties { get; }

        bool TryGetByIdentifier(string inIdentifier, out IFileHeaderProperty outFileHeaderProperty);
        /// <summary>
        /// The class constraint lets the property come back already typed as the requested property
        /// class.
        /// </summary>
        bool TryGetByIdentifier<TProperty>(string inIdentifier, out TProperty outFileHeaderProperty) where TProperty : class, IFileHeaderProperty;

        byte[] Save(System.Threading.CancellationToken inCancellationToken, IProgress<Types.ProgressValue> inProgress);
        byte[] Save(System.Threading.CancellationToken inCancellationToken);
        bool Save(System.IO.Stream inStream, System.Threading.CancellationToken inCancellationToken, IProgress<Types.ProgressValue> inProgress);
    }
}
