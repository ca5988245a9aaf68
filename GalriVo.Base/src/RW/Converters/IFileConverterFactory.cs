/*
 * Declares a factory of file converters that can list them, pick one by type or by input
 * extension, and convert between files and streams with cancellation and progress reporting.
 */
using GalriVo.Core.RW.Converters;
using GalriVo.Core.Types;
using System;
using System.Collections.Generic;
using System.IO;

namespace GalriVo.Base.RW.Converters
{
    /// <summary>
    /// IFileConverterFactory Interface, implements the <see cref="GalriVo.Core.Types.IInstancesFactory{GalriVo.Core.RW.Converters.IFileConverter}" />.
    /// </summary>
    public interface IFileConverterFactory : IInstancesFactory<IFileConverter>
    {
        List<IFileConverter> GetAllFileConverters();

        IFileConverter GetFileConverter(Type inType);

        /// <summary>
        /// This is the generic form of the Type lookup, and its constraint limits it to
        /// IFileConverter implementations.
        /// </summary>
        TFileConverter GetFileConverter<TFileConverter>() where TFileConverter : IFileConverter;

        IFileConverter SearchFileConverterByInputFileExtension(string inExtension);

        bool TryConvertFile(string inInputFile, string inOutputFile, System.Threading.CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

        /// <summary>
        /// Stream inputs carry no name, so these overloads take the input extension explicitly, and
        /// overloads writing to a stream report the produced extension through outOutputFileExt
        /// instead of a path.
        /// </summary>
        bool TryConvertFile(Stream inInputStream, string inInputExtension, Stream inOutputStream, System.Threading.CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress, out string outOutputFileExt);

        bool TryConvertFile(Stream inInputStream, string inInputExtension, string inOutputFile, System.Threading.CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

        bool TryConvertFile(string inInputFile, Stream inOutputStream, System.Threading.CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress, out string outOutputFileExt);
    }
}
