/*
 * A sealed exception type that adds no members of its own, with only the three standard Exception
 * constructors passing message and inner exception to the base.
 */
using System;

namespace GalriVo.Base.Exif
{
    public sealed class ExifException : Exception
    {
        public ExifException()
        { }

        public ExifException(string message)
            : base(message)
        { }

        public ExifException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
