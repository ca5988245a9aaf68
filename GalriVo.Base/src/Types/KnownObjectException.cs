/*
 * Exception type that carries only a message and an optional inner exception, and is marked
 * serializable.
 */
using System;

namespace GalriVo.Base.Types
{
    [Serializable]
    public sealed class KnownObjectException : Exception
    {
        public KnownObjectException(String inMessage) : base(inMessage) { }
        public KnownObjectException(String inMessage, Exception inInner) : base(inMessage, inInner) { }
    }
}
