using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// This is a std::vector of doubles, which starts with begin payload
	/// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=8, Size=24)]
    internal struct CT_ARRAY_DOUBLE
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
            return (this._end.ToInt64() - this._begin.ToInt64()) / sizeof(double);
        }

        /// <summary>
        /// A copy of the payload; null when the vector is empty.
        /// </summary>
        public double[] ToArray()
        {
            Int64 length = this.length();
            if (length == 0)
                return null;
            double[] array = new double[length];
            Marshal.Copy(_begin, array, 0, (int)length);
            return array;
        }

        /// <summary>
        /// A copy of the payload as a list; empty when the vector is empty.
        /// </summary>
        public List<double> ToList()
        {
            Int64 length = this.length();
            List<double> list = new List<double>((int)length);
            if (length > 0)
                list.AddRange(ToArray());
            return list;
        }

        /// <summary>
        /// A view of the native payload: it becomes invalid once the native vector is freed.
        /// </summary>
        public unsafe Span<double> ToSpan()
        {
            return new Span<double>(_begin.ToPointer(), (Int32)this.length());
        }
	}
}
