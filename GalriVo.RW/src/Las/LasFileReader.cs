/*
 * Plugs LAS and LAZ reading into the FileReader framework. It declares the two extensions, and
 * Load fetches the current LasFileReaderOptions from the application context and passes them with
 * the stream to LasFile.Read. No header is read separately.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Options;
using GalriVo.Base.RW.Readers;
using GalriVo.Core.RW;
using GalriVo.Core.Types;
using System.Threading;

using RWIO = System.IO;

namespace GalriVo.RW.Las
{
    /// <summary>
    /// Represents a file reader to .las and .laz files.
    /// </summary>
    public sealed class LasFileReader : FileReader
    {
        #region Constants
        
        /// <summary>
        /// LAS and its compressed form LAZ go to the same engine.
        /// </summary>
        private static readonly FileExt[] Extensions
            = new FileExt[] {
                new FileExt(
                    ".las",
                    FileExtType.Data3D,
                    "LAS points cloud file"
                ),
                new FileExt(
                    ".laz",
                    FileExtType.Data3D,
                    "LAZ points cloud file"
                )
            };

        #endregion

        #region Properties

        /// <summary>
        /// Returns the same shared static array on every call, so callers must not change its
        /// entries.
        /// </summary>
        public override FileExt[] FileExtensions
        {
            get { return Extensions; }
        }

        #endregion

        #region Methods

        protected override string GetSoftwareFeature()
        {
            return "ReadFilesPointsCloud";
        }

        public override string ToString()
        {
            return "Fichier LAS";
        }

        protected override IFile Load(RWIO.Stream inStream, CancellationToken inCancellationToken, System.IProgress<ProgressValue> inProgress)
        {
            // The options are fetched on each load, so a change made between loads applies to the
            // next file.
            var options = ApplicationContext.Current.OptionsManager.Get<LasFileReaderOptions>();
            return LasFile.Read(inStream, options, inCancellationToken, inProgress);
        }

        protected override IFileHeader LoadHeader(RWIO.Stream inStream, CancellationToken inCancellationToken, System.IProgress<ProgressValue> inProgress)
        {
            // The stream is not touched, and null is returned in place of a header.
            return null;
        }

        #endregion
    }
}
