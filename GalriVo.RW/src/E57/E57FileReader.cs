/*
 * Registers the .e57 extension as a reader and loads such a stream into an E57File, using the
 * reader options currently held by the application's options manager. Header loading is not
 * supported and returns null.
 */
using System;
using System.IO;
using System.Threading;
using GalriVo.Base.Context;
using GalriVo.Core.RW;
using GalriVo.Core.Types;

namespace GalriVo.RW.E57
{
    public sealed class E57FileReader : Base.RW.Readers.FileReader
    {
        static readonly FileExt[] Extensions = { new FileExt(".e57", FileExtType.Reader, "E57 points cloud file") };

        public override FileExt[] FileExtensions => Extensions;

        protected override string GetSoftwareFeature()
        {
            return "ReadFilesPointsCloud";
        }

        public override string ToString()
        {
            return "Fichier E57";
        }

        protected override IFile Load(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Options are fetched again on every load, so changes made between loads take effect.
            // If Get returns null, Read leaves the mapper's settings unchanged.
            var options = ApplicationContext.Current.OptionsManager.Get<E57FileReaderOptions>();
            return E57File.Read(inStream, options, inCancellationToken, inProgress);
        }

        protected override IFileHeader LoadHeader(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            return null;
        }
    }
}
