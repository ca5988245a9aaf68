using System;
using System.IO;
using GalriVo.Base.Context;

namespace GalriVo.Base.RW
{
    /// <summary>
    /// Class responsible for reading a CSV file into memory.
    /// </summary>
    public sealed class CsvReader : IDisposable
    {
        /// <summary>
        /// Gets or sets the separators.
        /// </summary>
        /// <value>
        /// The separators.
        /// </value>
        public char[] Separators { get; set; }
        /// <summary>
        /// Owns the stream it wraps; disposing this reader closes the stream.
        /// </summary>
        private StreamReader reader;
        /// <summary>
        /// Holds the fields of the last line read; stays null until Next succeeds.
        /// </summary>
        private string[] currentData;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CsvReader" /> class.
        /// </summary>
        /// <param name="inFile">
        /// The file.
        /// </param>
        public CsvReader(string inFile)
            : this(inFile, false)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CsvReader" /> class.
        /// </summary>
        /// <param name="inFile">
        /// The file.
        /// </param>
        /// <param name="inHasColumnHeaders">
        /// if set to <c>true</c> [in has column headers].
        /// </param>
        public CsvReader(string inFile, bool inHasColumnHeaders)
        {
            // The stream is opened here and then owned by this reader.
            var stream = ApplicationContext.Current.FileHelper.FileRead(inFile);
            Initialize(stream, inHasColumnHeaders);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CsvReader" /> class.
        /// </summary>
        /// <param name="inStream">The in stream.</param>
        public CsvReader(Stream inStream) : this(inStream, false)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CsvReader" /> class.
        /// </summary>
        /// <param name="inStream">The in stream.</param>
        /// <param name="inHasColumnHeaders">if set to <c>true</c> [in has column headers].</param>
        public CsvReader(Stream inStream, bool inHasColumnHeaders)
        {
            Initialize(inStream, inHasColumnHeaders);
        }

        /// <summary>
        /// Separators are reset to a comma here; change them after construction, before calling
        /// Next.
        /// </summary>
        private void Initialize(Stream inStream, bool inHasColumnHeaders)
        {
            Separators = new[] { ',' };

            // Reads with StreamReader's default encoding detection.
            reader = new StreamReader(inStream);

            // Skips the header line so the first Next returns the first data row.
            if (inHasColumnHeaders)
                Next();
        }
        #endregion

        #region BackingField Methods

        /// <summary>
        /// Moves to the next <see cref="CsvReader" />.
        /// </summary>
        /// <returns>
        /// Returns next.
        /// </returns>
        public bool Next()
        {
            // Splits on the separators only, with no quote handling, so "a,\"b,c\"" gives three
            // fields.
            var nextLine = reader.ReadLine();
            // At end of input the previous row stays current.
            if (nextLine == null)
                return false;

            currentData = nextLine.Split(Separators);
            return true;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the item[index].
        /// </summary>
        /// <param name="index">
        /// The index.
        /// </param>
        /// <value>
        /// Returns the item[index].
        /// </value>
        public string this[int index]
        {
            get
            {
                // Throws if Next has not succeeded yet, or if the index is past the field count of
                // this row.
                return currentData[index];
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Closes this <see cref="CsvReader" />.
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// There is no finalizer, so disposing is always true here.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (reader != null)
                    reader.Dispose();
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
