using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Unity.IL2CPP.CompilerServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// This is a std::vector<CT_COORDINATE>, which starts with begin payload
	/// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=8, Size=24)]
    internal struct CT_ARRAY_CT_COORDINATE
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
        /// Returns the number of bytes between _begin and _end pointers
        /// </summary>
        /// <returns>number of bytes</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Int64 size()
        {
            // This counts bytes, not elements. Use length() for the element count.
            return this._end.ToInt64() - this._begin.ToInt64();
        }

        /// <summary>
        /// Returns the number of items in the _begin array
        /// </summary>
        /// <returns>The number of items</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [Il2CppSetOption (Option.NullChecks | Option.ArrayBoundsChecks, false)]
        public Int64 length()
        {
            // Example: 48 bytes with a 24-byte coordinate gives 2 coordinates.
            return (this._end.ToInt64() - this._begin.ToInt64())/CT_ARRAY_CT_COORDINATE.sizeOf_CT_COORDINATE;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public CT_COORDINATE Get(int inIndex)
        {
            // Get copies the element out, so the returned value is independent of native memory.
            IntPtr ptr = System.IntPtr.Add(this._begin, inIndex * sizeOf_CT_COORDINATE);
            return Marshal.PtrToStructure<CT_COORDINATE>(ptr);
        }

        /// <summary>
        /// This is a reference straight into native memory with no bounds check.
        /// </summary>
        public unsafe ref CT_COORDINATE this[int index]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return ref Unsafe.Add(ref Unsafe.AsRef<CT_COORDINATE>(this._begin.ToPointer()), index); }
        }

        public CT_COORDINATE[] ToArray()
        {
            Int64 length = this.length();
            if (length == 0)
            {
                // An empty vector returns null, and ToJaggedArray in the nested type passes that
                // null on as a row.
                return null;
            }

            CT_COORDINATE[] array = new CT_COORDINATE[length];

            for (int i = 0; i < length; ++i)
            {
                IntPtr ptr = IntPtr.Add(_begin, i*sizeOf_CT_COORDINATE); // size of an individual element
                array[i] = Marshal.PtrToStructure<CT_COORDINATE>(ptr);
            }

            return array;
        }

        public unsafe Span<CT_COORDINATE> ToSpan()
        {
            // The span views native memory and becomes invalid once the native vector is freed.
            return new Span<CT_COORDINATE>(_begin.ToPointer(), (Int32)this.length());
        }

        // Sizes of memory blocks across FFI boundary
        private static int sizeOf_CT_COORDINATE = Marshal.SizeOf(typeof(CT_COORDINATE));
	}
}
