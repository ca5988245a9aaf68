using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// This is a std::vector of ints, which starts with begin payload
	/// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=8, Size=24)]
    internal struct CT_ARRAY_INT
	{
        /// <summary>
        /// First/Beginning address of the payload in this vector
        /// </summary>
		public IntPtr _begin;

        /// <summary>
        /// Last/End address of the payload in this vector
        /// </summary>
		public IntPtr _end;

		/// <summary>
		/// Unused
		/// </summary>
		public IntPtr _capacity;

        /// <summary>
        /// Returns the number of items in the _begin array
        /// </summary>
        /// <returns>The number of items</returns>
        public Int64 length()
        {
            return (this._end.ToInt64() - this._begin.ToInt64()) / sizeof(int);
        }

        /// <summary>
        /// A view of the native payload: it becomes invalid once the native vector is freed.
        /// </summary>
        public unsafe Span<int> ToSpan()
        {
            return new Span<int>(_begin.ToPointer(), (Int32)this.length());
        }
	}
}
