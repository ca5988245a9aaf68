/*
 * Plugs the XYZ point-cloud format into the FileReader framework. It advertises the .xyz and .pts
 * extensions as 3D data and reports the software feature key the base class receives. On Load it
 * fetches XyzFileReaderOptions from the application's options manager and hands the stream to
 * XyzFile.Load.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Options;
using GalriVo.Base.RW.Readers;
using GalriVo.Core.RW;
using GalriVo.Core.Types;
using System.Threading;

using RWIO = System.IO;

namespace GalriVo.RW.Xyz
{
    /// <summary>
    /// Represents a file reader to .xyz and .pts files.
    /// </summary>
    public sealed class XyzFileReader : FileReader
    {
        #region Constants
        
        /// <summary>
        /// One static array backs FileExtensions, so every reader instance returns the same array
        /// object.
        /// </summary>
        private static readonly FileExt[] Extensions
            = new FileExt[] {
                new FileExt(
                    ".xyz",
                    FileExtType.Data3D,
                    "XYZ points cloud file"
                ),
                new FileExt(
                    ".pts",
                    FileExtType.Data3D,
                    "PTS points cloud file"
                )
            };

        #endregion

        #region Properties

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
            return "Fichier XYZ";
        }

        protected override IFile Load(RWIO.Stream inStream, CancellationToken inCancellationToken, System.IProgress<ProgressValue> inProgress)
        {
            // Options are looked up on each load, so a change in the options manager applies to
            // the next file read.
            var options = ApplicationContext.Current.OptionsManager.Get<XyzFileReaderOptions>();
            return XyzFile.Load(inStream, options, inCancellationToken, inProgress);
        }

        protected override IFileHeader LoadHeader(RWIO.Stream inStream, CancellationToken inCancellationToken, System.IProgress<ProgressValue> inProgress)
        {
            // No separate header read is offered for this format; callers get null.
            return null;
        }

        #endregion
    }
}
