/*
 * Serializable internal exception that only passes its description to Exception's message.
 */
using System;

namespace GalriVo.Geometry.Algos
{
    [Serializable]
    internal sealed class ClipperException : Exception
    {
        public ClipperException(string description)
            : base(description)
        {
        }
    }
}
