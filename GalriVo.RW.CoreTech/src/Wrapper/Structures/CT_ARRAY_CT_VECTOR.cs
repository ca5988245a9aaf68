using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Unity.IL2CPP.CompilerServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// This is a std::vector<CT_VECTOR>, which starts with begin payload
	/// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=8, Size=24)]
    internal struct CT_ARRAY_CT_VECTOR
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
            // The element count is the byte distance divided by the marshalled size of one vector
            // element.
            return (this._end.ToInt64() - this._begin.ToInt64())/CT_ARRAY_CT_VECTOR.sizeOf_CT_VECTOR;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public CT_VECTOR Get(int inIndex)
        {
            // Get returns a copy, so changing it does not alter native memory.
            IntPtr ptr = System.IntPtr.Add(this._begin, inIndex * sizeOf_CT_VECTOR);
            return Marshal.PtrToStructure<CT_VECTOR>(ptr);
        }

        /// <summary>
        /// This is a reference into native memory, and the index is not bounds checked.
        /// </summary>
        public unsafe ref CT_VECTOR this[int index]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return ref Unsafe.Add(ref Unsafe.AsRef<CT_VECTOR>(this._begin.ToPointer()), index); }
        }

        public CT_VECTOR[] ToArray()
        {
            Int64 length = this.length();
            if (length == 0)
            {
                // An empty vector returns null, not an empty array.
                return null;
            }

            CT_VECTOR[] array = new CT_VECTOR[length];

            for (int i = 0; i < length; ++i)
            {
                IntPtr ptr = IntPtr.Add(_begin, i*sizeOf_CT_VECTOR); // size of an individual element
                array[i] = Marshal.PtrToStructure<CT_VECTOR>(ptr);
            }

            return array;
        }

        public unsafe Span<CT_VECTOR> ToSpan()
        {
            // The span aliases native memory and must not be used after the native vector is
            // released.
            return new Span<CT_VECTOR>(_begin.ToPointer(), (Int32)this.length());
        }

        // Sizes of memory blocks across FFI boundary
        private static int sizeOf_CT_VECTOR = Marshal.SizeOf(typeof(CT_VECTOR));
	}
}
