using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Unity.IL2CPP.CompilerServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// This is a std::vector<CT_PHYSICAL_PROPERTY>, which starts with begin payload
	/// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=8, Size=24)]
    internal struct CT_ARRAY_PHYSICAL_PROPERTY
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
            // The byte distance divided by the element size gives the element count, and an empty
            // vector gives 0.
            return (this._end.ToInt64() - this._begin.ToInt64())/CT_ARRAY_PHYSICAL_PROPERTY.sizeOf_PHYSICAL_PROPERTY;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PHYSICAL_PROPERTY Get(int inIndex)
        {
            // Get copies the element out through the marshaller, so changes to the result do not
            // reach native memory.
            IntPtr ptr = System.IntPtr.Add(this._begin, inIndex * sizeOf_PHYSICAL_PROPERTY);
            return Marshal.PtrToStructure<PHYSICAL_PROPERTY>(ptr);
        }

        /// <summary>
        /// This is a by-reference view into native memory with no bounds check. Writes through it
        /// change the native buffer.
        /// </summary>
        public unsafe ref PHYSICAL_PROPERTY this[int index]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return ref Unsafe.Add(ref Unsafe.AsRef<PHYSICAL_PROPERTY>(this._begin.ToPointer()), index); }
        }

        public PHYSICAL_PROPERTY[] ToArray()
        {
            Int64 length = this.length();
            if (length == 0)
            {
                // An empty vector returns null rather than an empty array.
                return null;
            }

            PHYSICAL_PROPERTY[] array = new PHYSICAL_PROPERTY[length];

            for (int i = 0; i < length; ++i)
            {
                IntPtr ptr = IntPtr.Add(_begin, i*sizeOf_PHYSICAL_PROPERTY); // size of an individual element
                array[i] = Marshal.PtrToStructure<PHYSICAL_PROPERTY>(ptr);
            }

            return array;
        }

        public unsafe Span<PHYSICAL_PROPERTY> ToSpan()
        {
            // The span aliases native memory, so it is only usable while the native vector stays
            // alive.
            return new Span<PHYSICAL_PROPERTY>(_begin.ToPointer(), (Int32)this.length());
        }

        // Sizes of memory blocks across FFI boundary
        private static int sizeOf_PHYSICAL_PROPERTY = Marshal.SizeOf(typeof(PHYSICAL_PROPERTY));
	}
}
