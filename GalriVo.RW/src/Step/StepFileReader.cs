/*
 * Plugs STEP reading into the FileReader framework. It advertises its file extensions and a fixed
 * priority. Its Load and LoadHeader overrides fetch the current StepFileReaderOptions from the
 * application's options manager and hand them to StepFile's static loaders.
 */
using System;
using System.IO;
using System.Threading;
using GalriVo.Base.Context;
using GalriVo.Base.RW.Readers;
using GalriVo.Core.RW;
using GalriVo.Core.Types;

namespace GalriVo.RW.Step
{
    public sealed class StepFileReader : FileReader
    {
        #region Overriden properties

        /// <summary>
        /// The .p21 extension gets a different description from .step and .stp, but all three are
        /// read by the same code path.
        /// </summary>
        private static readonly FileExt[] Extensions =
        {
            new FileExt(@".step", FileExtType.FileRead, @"STEP file"),
            new FileExt(@".stp", FileExtType.FileRead, @"STEP file"),
            new FileExt(@".p21", FileExtType.FileRead, @"EXPRESS file")
        };

        public override FileExt[] FileExtensions => Extensions;
        public override int Priority => -1;

        #endregion

       #region Overriden methods

        /// <inheritdoc />
        public override string ToString()
        {
            return "Fichier STEP";
        }

        protected override IFile Load(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Options are fetched again on each load, so a change made in the options manager
            // applies to the next file read.
            var options = ApplicationContext.Current.OptionsManager.Get<StepFileReaderOptions>();
            return StepFile.Load(inStream, options, inCancellationToken, inProgress);
        }

        protected override IFileHeader LoadHeader(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            var options = ApplicationContext.Current.OptionsManager.Get<StepFileReaderOptions>();
            // Headers are read with the same options as full loads, so both paths interpret the
            // file alike.
            return StepFile.LoadHeader(inStream, options, inCancellationToken, inProgress);
        }

        #endregion

    }
}
