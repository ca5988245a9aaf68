/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

using GalriVo.RW.Express;

namespace GalriVo.RW.Ifc
{
    /// <summary>
    /// Reads Express-format data into an IfcFile and can copy reader options onto each file it
    /// creates.
    /// </summary>
    internal class IfcReader : ExpressReader<IfcFile>
    {
        private readonly IfcFileReaderOptions options;

        /// <summary>
        /// Each new IfcFile takes its up vector, front vector and coordinate system type from the
        /// options. With null options, the file keeps the values the base reader gave it.
        /// </summary>
        protected override IfcFile CreateFile()
        {
            var file = base.CreateFile();

            if (this.options!=null)
            {
                file.CoordinateSystemUpVector = this.options.CoordinateSystemUpVector;
                file.CoordinateSystemFrontVector = this.options.CoordinateSystemFrontVector;
                file.CoordinateSystemType = this.options.CoordinateSystemType;
            }

            return file;
        }

        public IfcReader()
        {
            this.options = null;
        }
        /// <summary>
        /// Null options are accepted and act like the parameterless constructor. IfcFile.Load
        /// passes null here from its shorter overloads.
        /// </summary>
        public IfcReader(IfcFileReaderOptions inOptions)
        {
            this.options = inOptions;
        }

        /// <summary>
        /// Passes the parallel-processing flag to the base reader and keeps no options.
        /// </summary>
        public IfcReader(bool inParallelProcessing)
            : base(inParallelProcessing)
        {
            this.options = null;
        }
    }
}
