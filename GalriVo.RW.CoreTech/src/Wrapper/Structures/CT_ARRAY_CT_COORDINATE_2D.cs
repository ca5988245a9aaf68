using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Unity.IL2CPP.CompilerServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// This is a std::vector<CT_COORDINATE_2D>, which starts with begin payload
	/// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=8, Size=24)]
    internal struct CT_ARRAY_CT_COORDINATE_2D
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
            // The element count is the byte span divided by the marshalled size of one 2D
            // coordinate.
            return (this._end.ToInt64() - this._begin.ToInt64())/CT_ARRAY_CT_COORDINATE_2D.sizeOf_CT_COORDINATE_2D;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public CT_COORDINATE_2D Get(int inIndex)
        {
            // The address is _begin plus index times the element size. The element is copied out,
            // and the index is not validated.
            IntPtr ptr = System.IntPtr.Add(this._begin, inIndex * sizeOf_CT_COORDINATE_2D);
            return Marshal.PtrToStructure<CT_COORDINATE_2D>(ptr);
        }

        /// <summary>
        /// This references native memory in place, with no bounds check.
        /// </summary>
        public unsafe ref CT_COORDINATE_2D this[int index]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return ref Unsafe.Add(ref Unsafe.AsRef<CT_COORDINATE_2D>(this._begin.ToPointer()), index); }
        }

        public CT_COORDINATE_2D[] ToArray()
        {
            Int64 length = this.length();
            if (length == 0)
            {
                // An empty vector returns null rather than an empty array.
                return null;
            }

            CT_COORDINATE_2D[] array = new CT_COORDINATE_2D[length];

            for (int i = 0; i < length; ++i)
            {
                IntPtr ptr = IntPtr.Add(_begin, i*sizeOf_CT_COORDINATE_2D); // size of an individual element
                array[i] = Marshal.PtrToStructure<CT_COORDINATE_2D>(ptr);
            }

            return array;
        }

        public unsafe Span<CT_COORDINATE_2D> ToSpan()
        {
            // The span is a zero-copy view and is only valid while the native buffer exists.
            return new Span<CT_COORDINATE_2D>(_begin.ToPointer(), (Int32)this.length());
        }

        // Sizes of memory blocks across FFI boundary
        private static int sizeOf_CT_COORDINATE_2D = Marshal.SizeOf(typeof(CT_COORDINATE_2D));
	}
}
