using System;

namespace GalriVo.RW.Express
{
    /// <summary>
    /// Raised when express (ISO 10303-21) text cannot be tokenized, lexed or bound.
    /// </summary>
    public class ExpressReadException : Exception
    {
        public ExpressReadException(string inMessage) : base(inMessage)
        {
        }
    }
}
