/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

using System.Collections.Generic;

namespace GalriVo.RW.Iges.Entities
{
    /// <summary>
    /// Shared base for view entities. Every subclass reports the View entity type and reads and
    /// writes the same two leading parameters.
    /// </summary>
    internal abstract class IgesViewBase : IgesEntity
    {
        public override IgesEntityType EntityType
        {
            get
            {
                return IgesEntityType.View;
            }
        }

        public int ViewNumber
        {
            get;
            set;
        }

        public double ScaleFactor
        {
            get;
            set;
        }

        protected IgesViewBase(int viewNumber, double scaleFactor)
            : base()
        {
            // Views are flagged as annotation when they are built. ReadParameters leaves this flag
            // unchanged.
            this.EntityUseFlag = IgesEntityUseFlag.Annotation;

            this.ViewNumber = viewNumber;
            this.ScaleFactor = scaleFactor;
        }

        /// <summary>
        /// Reads parameter 0 as the view number and parameter 1 as the scale factor, then returns
        /// 2, the number of parameters it consumed.
        /// </summary>
        internal override int ReadParameters(List<string> parameters, IgesReaderBinder binder)
        {
            this.ViewNumber = this.Integer(parameters, 0);
            this.ScaleFactor = this.Double(parameters, 1);

            return 2;
        }

        /// <summary>
        /// Writes in the same order ReadParameters reads, view number first and then scale factor.
        /// Changing the order on only one side breaks round-tripping.
        /// </summary>
        internal override void WriteParameters(List<object> parameters, IgesWriterBinder binder)
        {
            parameters.Add(this.ViewNumber);
            parameters.Add(this.ScaleFactor);
        }
    }
}
