/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

using System;
using System.IO;
using System.Threading;
using GalriVo.Core.RW;
using GalriVo.Core.Types;
using GalriVo.RW.Express;

namespace GalriVo.RW.Ifc
{
    /// <summary>
    /// Represent all informations for an Industry Foundation Class formatted file
    /// </summary>
    public class IfcFile : ExpressFile
    {
        /// <summary>
        /// Gets the format of the file
        /// </summary>
        public override ExpressFormat Format
        {
            get
            {
                return ExpressFormat.Ifc;
            }
        }

        /// <summary>
        /// Loads the specified stream.
        /// </summary>
        /// <param name="inStream">The in stream.</param>
        /// <returns>IfcFile.</returns>
        public static new IfcFile Load(Stream inStream)
        {
            // Forwards with no cancellation and no progress reporting.
            return Load(inStream, CancellationToken.None, null);
        }

        /// <summary>
        /// Loads the specified stream.
        /// </summary>
        /// <param name="inStream">The in stream.</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <param name="inProgress">The in progress.</param>
        /// <returns>IfcFile.</returns>
        public static new IfcFile Load(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Null options means the file keeps the reader's default coordinate-system values.
            return Load(inStream, null, inCancellationToken, inProgress);
        }

        /// <summary>
        /// Loads the specified stream.
        /// </summary>
        /// <param name="inStream">The in stream.</param>
        /// <param name="inOptions">The in options.</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <param name="inProgress">The in progress.</param>
        /// <returns>IfcFile.</returns>
        public static IfcFile Load(Stream inStream, IfcFileReaderOptions inOptions, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // A new reader is created on every call, so options are taken fresh each time.
            var reader = new IfcReader(inOptions);
            return reader.ReadFile(inStream, inCancellationToken, inProgress);
        }

        /// <summary>
        /// Loads the header.
        /// </summary>
        /// <param name="inStream">The in stream.</param>
        /// <param name="inOptions">The in options.</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <param name="inProgress">The in progress.</param>
        /// <returns>IFileHeader.</returns>
        public static IFileHeader LoadHeader(Stream inStream, IfcFileReaderOptions inOptions, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Reads only the header, with the same options as a full load.
            var reader = new IfcReader(inOptions);
            return reader.ReadFileHeader(inStream, inCancellationToken, inProgress);
        }

        /// <summary>
        /// Parses the specified in data.
        /// </summary>
        /// <param name="inData">The in data.</param>
        /// <returns>IfcFile.</returns>
        public static IfcFile Parse(string inData)
        {
            // Writes the text into memory using the default StreamWriter encoding, UTF-8 without a
            // byte order mark, and then reads it back.
            var memoryStream = new MemoryStream();
            using (var writer = new StreamWriter(memoryStream))
            {
                writer.Write(inData);
                writer.Flush();
                // Rewinds to the start. After Flush the position is at the end, and the reader
                // would otherwise see an empty stream.
                memoryStream.Seek(0, SeekOrigin.Begin);
                // Returns before the using block disposes the writer, so the stream stays open
                // while it is read.
                return Load(memoryStream);
            }
        }
        /// <summary>
        /// Saves the specified in stream.
        /// </summary>
        /// <param name="inStream">The in stream.</param>
        /// <param name="inInlineReferences">if set to <c>true</c> [in inline references].</param>
        public void Save(Stream inStream, bool inInlineReferences = false)
        {
            // Disposing the writer also closes inStream, so the caller cannot use the stream after
            // Save returns.
            using (var sw = new StreamWriter(inStream))
            {
                // The whole file is built as one string before anything is written to the stream.
                sw.Write(GetContentsAsString(inInlineReferences));
                sw.Flush();
            }
        }

        /// <summary>
        /// Gets the contents as string.
        /// </summary>
        /// <param name="inInlineReferences">if set to <c>true</c> [in inline references].</param>
        /// <returns>System.String.</returns>
        public string GetContentsAsString(bool inInlineReferences = false)
        {
            // inInlineReferences is handed to the writer unchanged, and both the default and true
            // produce valid output.
            var writer = new IfcWriter(this, inInlineReferences);
            return writer.GetContents();
        }
    }
}
