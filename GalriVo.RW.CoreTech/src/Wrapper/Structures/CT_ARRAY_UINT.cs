using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Unity.IL2CPP.CompilerServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// This is a std::vector of uints, which starts with begin payload
	/// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=8, Size=24)]
    internal struct CT_ARRAY_UINT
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
            // Each element takes 4 bytes, so a 16-byte span gives 4 values.
            return (this._end.ToInt64() - this._begin.ToInt64())/CT_ARRAY_UINT.sizeOf_UInt32;
        }

        /// <summary>
        /// This references native memory directly, and the index is not checked against length().
        /// </summary>
        public unsafe ref uint this[int index]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return ref Unsafe.Add(ref Unsafe.AsRef<uint>(this._begin.ToPointer()), index); }
        }

        public uint[] ToArray()
        {
            Int64 length = this.length();
            if (length == 0)
            {
                // An empty vector returns null rather than an empty array.
                return null;
            }

            // Marshal.Copy has an int[] overload but no uint[] overload, so the data is first
            // copied as signed ints.
            int[] array = new int[length];
            Marshal.Copy(this._begin, array, 0, array.Length);

            uint[] byteArray = new uint[length];
            for (int i = 0; i < byteArray.Length; ++i)
            {
                // The cast keeps the bit pattern, so values above int.MaxValue come back as their
                // original unsigned value.
                byteArray[i] = (uint)array[i];
            }
            return byteArray;
        }

        public unsafe Span<uint> ToSpan()
        {
            // The span views native memory without copying it, and it must not outlive the native
            // vector.
            return new Span<uint>(_begin.ToPointer(), (Int32)this.length());
        }

        // Sizes of memory blocks across FFI boundary
        private static int sizeOf_UInt32 = 4;
	}
}
