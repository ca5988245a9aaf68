/*
 * Appends formatted log items to a text file. Configure must run first: it opens the stream
 * through the application's file helper, wraps the stream in an auto-flushing writer and writes
 * the current time as the first line. LogAsync then filters each item, picks a format by the log
 * service's description level and passes it to WriteLineAsync. WriteLineAsync serializes writes
 * through a semaphore and swallows write errors. Dispose or Close releases the writer and then the
 * stream.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Core.Data;
using GalriVo.Core.Logs;
using GalriVo.Core.RW;

namespace GalriVo.Base.Logs
{
    /// <summary>
    /// File logger.
    /// </summary>
    public class FileLogger : Logger, IDisposable
    {
        /// <summary>
        /// Semaphore
        /// </summary>
        private static SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Filename
        /// </summary>
        private string filename;
        /// <summary>
        /// File stream.
        /// </summary>
        private Stream stream;
        /// <summary>
        /// File stream writer.
        /// </summary>
        private StreamWriter swriter;
        /// <summary>
        /// Gets the filename.
        /// </summary>
        /// <value>
        /// The filename.
        /// </value>
        public string Filename
        {
            get
            {
                return filename;
            }
        }
        /// <summary>
        /// Empty ctor.
        /// </summary>
        public FileLogger()
        {
            filename = "C:\\tmp\\log.txt";
            stream = null;
            swriter = null;
        }
        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="inFilename">Filename.</param>
        public FileLogger(string inFilename)
        {
            filename = inFilename;
            stream = null;
            swriter = null;
        }
        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="inFilename">Filename.</param>
        /// <param name="inLogItemFilter">Filter for log item.</param>
        public FileLogger(string inFilename, LogItemFilterDelegate inLogItemFilter) : base(inLogItemFilter)
        {
            filename = inFilename;
            stream = null;
            swriter = null;
        }
        /// <summary>
        /// Copy ctor.
        /// </summary>
        /// <param name="inFileLogger">FileLogger.</param>
        public FileLogger(FileLogger inFileLogger) : base(inFileLogger)
        {
            // Only the filename is copied. The copy has no open stream, so it needs its own
            // Configure call before it can write.
            filename = inFileLogger.filename;
            stream = null;
            swriter = null;
        }
        /// <inheritdoc />
        public override bool Configure(ILogService inLogService)
        {
            // The base call stores the log service first; if it fails, no file is opened.
            if (!base.Configure(inLogService)) return false;
            IFileHelper fileHelper = ApplicationContext.Current.FileHelper;
            // Without a file helper in the current application context the file cannot be opened,
            // so configuration fails.
            if (fileHelper == null) return false;
            try
            {
                // The second argument is true only when the file does not exist yet.
                stream = fileHelper.FileWrite(filename, !fileHelper.FileExists(filename));
                // AutoFlush pushes each line through to the underlying stream as soon as it is
                // written.
                swriter = new StreamWriter(stream) { AutoFlush = true };
                // Each configured session starts with the local time of configuration, formatted
                // with the current culture.
                swriter.WriteLine(DateTime.Now.ToString());
            }
            catch (Exception)
            {
                // The file could not be opened, so no line can be written.
                return false;
            }
            // Returns true only when the file was opened.
            return true;
        }
        /// <inheritdoc />
        public override async Task<bool> LogAsync(ILogItemData inLogItemData)
        {
            // Filtered items return false without writing; every other item returns true, even if
            // the write failed inside WriteLineAsync.
            if (FilterOutput(inLogItemData.Area, inLogItemData.Type)) return false;
            if (LogService != null)
            {
                switch (LogService.Description)
                {
                    case LogDescription.Light:
                        // The light format gets three arguments: date, title and message, with no
                        // type or area.
                        await WriteLineAsync
                        (
                            Logs.LogService.LightFormat,
                            inLogItemData.Date.ToString(CultureInfo.CurrentCulture),
                            inLogItemData.Title,
                            inLogItemData.Message
                        );
                        break;
                    case LogDescription.Normal:
                    default:
                        // Normal and any unrecognized level get date, localized type, title and
                        // message.
                        await WriteLineAsync
                        (
                            Logs.LogService.NormalFormat,
                            inLogItemData.Date.ToString(CultureInfo.CurrentCulture),
                            inLogItemData.Type.Localize(),
                            inLogItemData.Title,
                            inLogItemData.Message
                        );
                        break;
                    case LogDescription.Full:
                        // Full adds the area's friendly name from the log service between the date
                        // and the type.
                        await WriteLineAsync
                        (
                            Logs.LogService.FullFormat,
                            inLogItemData.Date.ToString(CultureInfo.CurrentCulture),
                            LogService.GetFriendlyName(inLogItemData.Area),
                            inLogItemData.Type.Localize(),
                            inLogItemData.Title,
                            inLogItemData.Message
                        );
                        break;
                }
            }
            else
            {
                // With no log service, the normal format is used.
                await WriteLineAsync
                (
                    Logs.LogService.NormalFormat,
                    inLogItemData.Date.ToString(CultureInfo.CurrentCulture),
                    inLogItemData.Type.Localize(),
                    inLogItemData.Title,
                    inLogItemData.Message
                );
            }
            return true;
        }
        /// <summary>
        /// WriteLine async.
        /// </summary>
        /// <param name="inFormat">Format</param>
        /// <param name="inArgs">Args</param>
        private async Task WriteLineAsync(string inFormat, params object[] inArgs)
        {
            // The semaphore is static, so writes from all FileLogger instances in the process take
            // turns, one line at a time.
            await semaphoreSlim.WaitAsync();
            try
            {
                // Formatting is inside the try, so a format string with more placeholders than
                // arguments throws here and the line is dropped.
                string formatted = string.Format(inFormat, inArgs);
                await swriter.WriteLineAsync(formatted);
            }
            catch (Exception)
            {
                // ignored
            }
            finally
            {
                // Release is in finally so a failed write never leaves the semaphore held and
                // blocks later lines.
                semaphoreSlim.Release();
            }
        }
        /// <summary>
        /// Close.
        /// </summary>
        public void Close()
        {
            Dispose();
        }
        /// <inheritdoc />
        protected virtual void Dispose(bool disposing)
        {
            // The writer is disposed before the stream it wraps.
            if (disposing && swriter != null)
            {
                swriter.Dispose();
            }
            if (disposing && stream != null)
            {
                stream.Dispose();
            }
        }
        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
