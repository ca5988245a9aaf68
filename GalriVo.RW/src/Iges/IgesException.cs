using System;

namespace GalriVo.RW.Iges
{
    /// <summary>
    /// Represents Iges exception.
    /// </summary>
    [Serializable]
    public class IgesException : Exception
    {
        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public IgesException() : base()
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="inMessage">Message.</param>
        public IgesException(string inMessage) : base(inMessage) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="inMessage">Message.</param>
        /// <param name="inInner">Inner exception.</param>
        public IgesException(string inMessage, Exception inInner) : base(inMessage, inInner) { }
        #endregion
    }
}
