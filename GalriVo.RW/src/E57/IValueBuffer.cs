using System;

namespace GalriVo.RW.E57
{
    /// <summary>
    /// A queue of decoded values of one point property, whatever their element type.
    /// </summary>
    internal interface IValueBuffer
    {
        /// <summary>Number of values waiting.</summary>
        int Count { get; }

        /// <summary>Takes the first n values out, as an array of the buffer's element type.</summary>
        Array Consume(int n);
    }
}
