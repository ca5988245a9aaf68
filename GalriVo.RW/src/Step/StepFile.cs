/*
 * Loads STEP data from streams or strings through StepReader and writes it back as text through
 * StepWriter. Every Load overload ends in the four-argument form, so the shorter ones pass null
 * options, no cancellation token and no progress sink. Parse copies a string into a memory stream,
 * rewinds it and loads from there. Save writes out the text that GetContentsAsString builds.
 */
using System;
using System.IO;
using System.Threading;
using GalriVo.Base.Context;
using GalriVo.Core.RW;
using GalriVo.Core.Types;
using GalriVo.RW.Express;
using IOptionsManager = GalriVo.Base.Options.IOptionsManager;

namespace GalriVo.RW.Step
{
    public class StepFile : ExpressFile
    {
        public override ExpressFormat Format => ExpressFormat.Step;

        #region Static functions

        public static StepFile Load(Stream inStream)
        {
            return Load(inStream, null, CancellationToken.None, null);
        }

        public static StepFile Load(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            return Load(inStream, null, inCancellationToken, inProgress);
        }

        /// <summary>
        /// A new StepReader is built on each call, so no reader state carries over between loads;
        /// inOptions is null when either shorter overload is the caller.
        /// </summary>
        public static StepFile Load(Stream inStream, StepFileReaderOptions inOptions, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            var reader = new StepReader(inOptions);
            return reader.ReadFile(inStream, inCancellationToken, inProgress);
        }

        public static IFileHeader LoadHeader(Stream inStream, StepFileReaderOptions inOptions, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            var reader = new StepReader(inOptions);
            return reader.ReadFileHeader(inStream, inCancellationToken, inProgress);
        }

        public static StepFile Parse(string inData)
        {
            var stream = new MemoryStream();
            // Load runs inside the using block because disposing the writer also closes the memory
            // stream it wraps.
            using (var s = new StreamWriter(stream))
            {
                s.Write(inData);
                s.Flush();
                // After writing, the stream's position is at its end; without this rewind the
                // reader would see no data.
                stream.Seek(0, SeekOrigin.Begin);
                return Load(stream);
            }
        }

        #endregion

        #region Methods

        public void Save(Stream inStream, bool inInlineReferences = false)
        {
            // Disposing the StreamWriter also closes inStream, so the caller cannot use the stream
            // after Save returns.
            using (var sw = new StreamWriter(inStream))
            {
                sw.Write(this.GetContentsAsString(inInlineReferences));
                sw.Flush();
            }
        }

        public string GetContentsAsString(bool inInlineReferences = false)
        {
            var writer = new StepWriter(this, inInlineReferences);
            return writer.GetContents();
        }

        #endregion

    }
}
