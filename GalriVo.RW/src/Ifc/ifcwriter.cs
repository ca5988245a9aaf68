/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

using GalriVo.RW.Express;

namespace GalriVo.RW.Ifc
{
    internal class IfcWriter : ExpressWriter<IfcFile>
    {
        /// <summary>
        /// Adds nothing to the base Express writer. IfcFile.GetContentsAsString builds a new writer
        /// for each call, and the flag decides whether references are written inline.
        /// </summary>
        public IfcWriter(IfcFile inIfcFile, bool inInlineReferences)
            : base(inIfcFile, inInlineReferences)
        {
        }
    }
}
