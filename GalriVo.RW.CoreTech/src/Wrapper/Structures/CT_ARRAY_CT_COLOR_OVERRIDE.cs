using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Unity.IL2CPP.CompilerServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// This is a std::vector<CT_COLOR_OVERRIDE>, which starts with begin payload
	/// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=8, Size=24)]
    internal struct CT_ARRAY_CT_COLOR_OVERRIDE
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
            // Example: 40 bytes with a 20-byte element gives 2 overrides. The division assumes the
            // byte count is a whole multiple of the element size.
            return (this._end.ToInt64() - this._begin.ToInt64())/CT_ARRAY_CT_COLOR_OVERRIDE.sizeOf_CT_COLOR_OVERRIDE;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public CT_COLOR_OVERRIDE Get(int inIndex)
        {
            // The marshaller copies the element from the computed address, so the result is
            // detached from native memory.
            IntPtr ptr = System.IntPtr.Add(this._begin, inIndex * sizeOf_CT_COLOR_OVERRIDE);
            return Marshal.PtrToStructure<CT_COLOR_OVERRIDE>(ptr);
        }

        /// <summary>
        /// This gives a direct reference into the native buffer, and nothing checks the index.
        /// </summary>
        public unsafe ref CT_COLOR_OVERRIDE this[int index]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return ref Unsafe.Add(ref Unsafe.AsRef<CT_COLOR_OVERRIDE>(this._begin.ToPointer()), index); }
        }

        public CT_COLOR_OVERRIDE[] ToArray()
        {
            Int64 length = this.lenght();
            if (length == 0)
            {
                // An empty vector gives null, so callers have to handle null as well as content.
                return null;
            }

            CT_COLOR_OVERRIDE[] array = new CT_COLOR_OVERRIDE[length];

            for (int i = 0; i < length; ++i)
            {
                IntPtr ptr = IntPtr.Add(_begin, i*sizeOf_CT_COLOR_OVERRIDE); // size of an individual element
                array[i] = Marshal.PtrToStructure<CT_COLOR_OVERRIDE>(ptr);
            }

            return array;
        }

        public unsafe Span<CT_COLOR_OVERRIDE> ToSpan()
        {
            // The span is a view over native memory, so its lifetime is bound to the native
            // vector.
            return new Span<CT_COLOR_OVERRIDE>(_begin.ToPointer(), (Int32)this.lenght());
        }

        // Sizes of memory blocks across FFI boundary
        private static int sizeOf_CT_COLOR_OVERRIDE = Marshal.SizeOf(typeof(CT_COLOR_OVERRIDE));
	}
}
