/*
 * Registers 3DXML loading with the shared reader framework. It advertises the .3dxml extension as
 * binary at priority -1, and Load passes the stream to Catia3dXmlFile.Load with options taken from
 * the application context.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Options;
using GalriVo.Base.RW.Readers;
using GalriVo.Core.RW;
using GalriVo.Core.Types;
using System;
using System.IO;
using System.Threading;

namespace GalriVo.RW.Catia3dXml
{
    public sealed class Catia3dXmlFileReader : FileReader
    {
        private static readonly FileExt[] Extensions = { new FileExt(".3dxml", FileExtType.Binary, "3DXML file") };

        public override FileExt[] FileExtensions => Extensions;

        public override int Priority => -1;

        public override string ToString()
        {
            return "Fichier 3DXML";
        }

        protected override IFile Load(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Options are fetched on each load, so changes made through the options manager apply
            // to the next file read.
            Catia3dXmlFileReaderOptions readerOptions = ApplicationContext.Current.OptionsManager.Get<Catia3dXmlFileReaderOptions>();

            return Catia3dXmlFile.Load(inStream, readerOptions, inCancellationToken, inProgress);
        }

        /// <summary>
        /// No header is read; callers always get null.
        /// </summary>
        protected override IFileHeader LoadHeader(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            return null;
        }
    }
}
