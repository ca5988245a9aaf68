using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using GalriVo.RW.CoreTech.Wrapper.Enums;
using Unity.IL2CPP.CompilerServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// This is a std::vector<CT_UNIT>, which starts with begin payload
	/// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=8, Size=24)]
    internal struct CT_ARRAY_CT_UNIT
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
            // The element count is the byte distance divided by the marshalled size of one unit.
            return (this._end.ToInt64() - this._begin.ToInt64())/CT_ARRAY_CT_UNIT.sizeOf_CT_UNIT;
        }

        /// <summary>
        /// This is a reference into native memory with no bounds check, so writes change the native
        /// data.
        /// </summary>
        public unsafe ref CT_UNIT this[int index]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return ref Unsafe.Add(ref Unsafe.AsRef<CT_UNIT>(this._begin.ToPointer()), index); }
        }

        public unsafe Span<CT_UNIT> ToSpan()
        {
            // This type has no copying ToArray, so the span is the only bulk access. It is a view
            // valid only while the native vector lives.
            return new Span<CT_UNIT>(_begin.ToPointer(), (Int32)this.lenght());
        }

        // Sizes of memory blocks across FFI boundary
        private static int sizeOf_CT_UNIT = Marshal.SizeOf(typeof(CT_UNIT));
	}
}
