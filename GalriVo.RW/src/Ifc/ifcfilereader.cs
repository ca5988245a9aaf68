/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

using GalriVo.Base.Context;
using GalriVo.Base.RW.Readers;
using GalriVo.Core.RW;
using GalriVo.Core.Types;
using System;
using System.IO;
using System.Threading;

namespace GalriVo.RW.Ifc
{
    /// <summary>
    /// File reader entry for building-model files. It uses the application's current saved options
    /// on every load.
    /// </summary>
    public sealed class IfcFileReader : FileReader
    {
        /// <summary>
        /// One shared array is returned to every caller, so a change to an element is seen
        /// everywhere.
        /// </summary>
        private static readonly FileExt[] Extensions = new FileExt[]
        {
            new FileExt(".ifc", FileExtType.FileRead, "IFC file")
        };
                
        /// <summary>
        /// Gets the file extensions.
        /// </summary>
        public override FileExt[] FileExtensions
        {
            get
            {
                return Extensions;
            }
        }

        /// <summary>
        /// Gets the priority.
        /// </summary>
        /// <returns>The priority of the reader</returns>
        /// <remarks>The more the priority goes negatively, the more dumb is the reader.</remarks>
        public override int Priority
        {
            // According to the remark, lower values mark a less capable reader, so -1 ranks below
            // readers at priority 0 or higher.
            get
            {
                return -1;
            }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Display name for this reader.
            return "Fichier IFC";
        }
                
        /// <summary>
        /// Loads the specified stream.
        /// </summary>
        /// <param name="inStream">The in stream.</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <param name="inProgress">The in progress.</param>
        /// <returns>Loaded object</returns>
        protected override IFile Load(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Options are fetched on every call, so an edit saved in the options manager applies
            // from the next load onward.
            var options = ApplicationContext.Current.OptionsManager.Get<IfcFileReaderOptions>();

            return IfcFile.Load(inStream, options, inCancellationToken, inProgress);
        }

        /// <summary>
        /// Loads the header.
        /// </summary>
        /// <param name="inStream">The in stream.</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <param name="inProgress">The in progress.</param>
        /// <returns>IFileHeader.</returns>
        protected override IFileHeader LoadHeader(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Uses the same options as Load, so the header and a full read agree on the axes.
            var options = ApplicationContext.Current.OptionsManager.Get<IfcFileReaderOptions>();

            return IfcFile.LoadHeader(inStream, options, inCancellationToken, inProgress);
        }
    }
}
