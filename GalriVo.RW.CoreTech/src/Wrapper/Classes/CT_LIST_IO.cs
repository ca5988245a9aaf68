using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Classes
{
    /// <summary>
    /// A list of kernel object ids that a kio_ function fills. Passed by value, the kernel gets the address of
    /// the first two fields: it stores there an array of ids it allocates (COM task memory) and their count.
    /// The iterator walks the ids in order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal sealed class CT_LIST_IO
    {
        /// <summary>
        /// The ids written by the kernel, or zero.
        /// </summary>
        private IntPtr ids;

        /// <summary>
        /// The number of ids written by the kernel.
        /// </summary>
        private long count;

        /// <summary>
        /// Position of the iterator: -1 before the first id.
        /// </summary>
        private long position = -1;

        ~CT_LIST_IO()
        {
            if (this.ids != IntPtr.Zero)
                Marshal.FreeCoTaskMem(this.ids);
        }

        /// <summary>
        /// Puts the iterator before the first id.
        /// </summary>
        public void IteratorInitialize()
        {
            this.position = -1;
        }

        /// <summary>
        /// Moves to the next id and returns it; 0 once past the last one.
        /// </summary>
        public ulong IteratorIter()
        {
            if (this.position < this.count)
                ++this.position;
            return IteratorAskCurrent();
        }

        /// <summary>
        /// The id at the iterator; 0 before the first id or past the last one.
        /// </summary>
        public ulong IteratorAskCurrent()
        {
            if (this.position < 0 || this.position >= this.count)
                return 0;
            return (ulong)Marshal.ReadInt64(this.ids, (int)(this.position * sizeof(ulong)));
        }

        /// <summary>
        /// A copy of every id in the list.
        /// </summary>
        public List<ulong> Objects()
        {
            List<ulong> objects = new List<ulong>((int)this.count);
            for (long i = 0; i < this.count; ++i)
                objects.Add((ulong)Marshal.ReadInt64(this.ids, (int)(i * sizeof(ulong))));
            return objects;
        }
    }
}
