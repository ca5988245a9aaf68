/*
 * Exception raised by the list sortedness checks. The parameterless constructor supplies a default
 * message; the other two pass a message and an inner exception through.
 */
using System;

namespace GalriVo.Base.Extensions
{
    public sealed class ListNotSortedException : Exception
    {
        public ListNotSortedException()
           : base("This list is not sorted.")
        {
        }

        public ListNotSortedException(string inMessage)
           : base(inMessage)
        {
        }

        public ListNotSortedException(string inMessage, Exception inInner)
           : base(inMessage, inInner)
        {
        }
    }
}
