using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Unity.IL2CPP.CompilerServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// This is a std::vector<CT_VISIBILITY>, which starts with begin payload
	/// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=8, Size=24)]
    internal struct CT_ARRAY_CT_VISIBILITY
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
            // This counts bytes, not elements. Use lenght() for the element count.
            return this._end.ToInt64() - this._begin.ToInt64();
        }

        /// <summary>
        /// Returns the number of items in the _begin array
        /// </summary>
        /// <returns>The number of items</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [Il2CppSetOption (Option.NullChecks | Option.ArrayBoundsChecks, false)]
        public Int64 lenght()
        {
            // The element count is the byte distance divided by the marshalled size of one
            // element.
            return (this._end.ToInt64() - this._begin.ToInt64())/CT_ARRAY_CT_VISIBILITY.sizeOf_CT_VISIBILITY;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public CT_VISIBILITY Get(int inIndex)
        {
            // Get copies the element, so later native changes are not reflected in the returned
            // value.
            IntPtr ptr = System.IntPtr.Add(this._begin, inIndex * sizeOf_CT_VISIBILITY);
            return Marshal.PtrToStructure<CT_VISIBILITY>(ptr);
        }
        
        /// <summary>
        /// This returns a reference into native memory. The index is not checked against lenght().
        /// </summary>
        public unsafe ref CT_VISIBILITY this[int index]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return ref Unsafe.Add(ref Unsafe.AsRef<CT_VISIBILITY>(this._begin.ToPointer()), index); }
        }
        
        public CT_VISIBILITY[] ToArray()
        {
            Int64 length = this.lenght();
            if (length == 0)
            {
                // An empty vector yields null instead of an empty array.
                return null;
            }

            CT_VISIBILITY[] array = new CT_VISIBILITY[length];

            for (int i = 0; i < length; ++i)
            {
                IntPtr ptr = IntPtr.Add(_begin, i*sizeOf_CT_VISIBILITY); // size of an individual element
                array[i] = Marshal.PtrToStructure<CT_VISIBILITY>(ptr);
            }

            return array;
        }

        public unsafe Span<CT_VISIBILITY> ToSpan()
        {
            // The span views native memory without copying it, and it becomes invalid when the
            // native vector is freed or reallocated.
            return new Span<CT_VISIBILITY>(_begin.ToPointer(), (Int32)this.lenght());
        }

        // Sizes of memory blocks across FFI boundary
        private static int sizeOf_CT_VISIBILITY = Marshal.SizeOf(typeof(CT_VISIBILITY));
	}
}
