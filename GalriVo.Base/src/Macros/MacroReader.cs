/*
 * Reads ".RctMcr" files for the file-reading framework. Both the full load and the header-only
 * load are handed to Macro's static loaders.
 */
using GalriVo.Base.RW.Readers;
using GalriVo.Core.RW;
using GalriVo.Core.Types;
using System;
using System.IO;
using System.Threading;

namespace GalriVo.Base.Macros
{
    public sealed class MacroReader : FileReader
    {
        /// <summary>
        /// Public and static, so every reader returns this same array instance from FileExtensions.
        /// </summary>
        public static readonly FileExt[] extensions = new FileExt[]
        {
            new FileExt(".RctMcr")
        };

        public override FileExt[] FileExtensions
        {
            get
            {
                return extensions;
            }
        }

        public override string ToString()
        {
            return Properties.Resources.MacroReader_File;
        }

        protected override IFile Load(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            return Macro.Load(inStream, inCancellationToken, inProgress);
        }

        protected override IFileHeader LoadHeader(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            return Macro.LoadHeader(inStream, inCancellationToken, inProgress);
        }
    }
}
