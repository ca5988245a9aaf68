using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Unity.IL2CPP.CompilerServices;


namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// CT_ARRAY_ARRAY_CT_COORDINATE
	/// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=8, Size=24)]
    internal struct CT_ARRAY_ARRAY_CT_COORDINATE
	{
		/// <summary>
		/// Points at the first element, a vector of coordinates. Each element is itself a
		/// begin/end/capacity triple.
		/// </summary>
		public IntPtr _begin;
		/// <summary>
		/// One past the last element, so _end minus _begin gives the used byte count.
		/// </summary>
		public IntPtr _end;
		public IntPtr _capacity;

        /// <summary>
        /// Returns the number of bytes between _begin and _end pointers
        /// </summary>
        /// <returns>number of bytes</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Int64 size()
        {
            return this._end.ToInt64() - this._begin.ToInt64();
        }

        /// <summary>
        /// Returns the number of items in the _begin array
        /// </summary>
        /// <returns>The number of items</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [Il2CppSetOption(Option.NullChecks | Option.ArrayBoundsChecks, false)]
        public Int64 lenght()
        {
            // Example: 72 bytes between the pointers with a 24-byte element gives 3 inner arrays.
            return (this._end.ToInt64() - this._begin.ToInt64()) / CT_ARRAY_ARRAY_CT_COORDINATE.sizeOf_CT_ARRAY_CT_COORDINATE;
        }

        /// <summary>
        /// Returns a reference straight into native memory, with no bounds check. It stays valid
        /// only while the native buffer is alive and unchanged.
        /// </summary>
        public unsafe ref CT_ARRAY_CT_COORDINATE this[int index]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return ref Unsafe.Add(ref Unsafe.AsRef<CT_ARRAY_CT_COORDINATE>(this._begin.ToPointer()), index); }
        }

        /// <summary>
        /// Converts/marshalls a CT_ARRAY_ARRAY_CT_COORDINATE into a CT_ARRAY_CT_COORDINATE[]
        /// </summary>
        /// <returns>the CT_ARRAY_CT_COORDINATE[] object[]</returns>
        public CT_ARRAY_CT_COORDINATE[] ToArray()
        {
            Int64 length = this.lenght();
            if (length == 0)
            {
                // An empty vector yields null, not an empty array, so callers have to test for
                // null.
                return null;
            }

            CT_ARRAY_CT_COORDINATE[] array = new CT_ARRAY_CT_COORDINATE[length];

            for (int i = 0; i < length; ++i)
            {
                // The byte offset is the element index times the marshalled element size. For
                // example, index 2 sits 48 bytes past _begin.
                IntPtr ptr = IntPtr.Add(_begin, i*sizeOf_CT_ARRAY_CT_COORDINATE);
                array[i] = Marshal.PtrToStructure<CT_ARRAY_CT_COORDINATE>(ptr);
            }

            return array;
        }

        /// <summary>
        /// The span is a view over native memory, not a copy, so it must not outlive the native
        /// buffer.
        /// </summary>
        public unsafe Span<CT_ARRAY_CT_COORDINATE> ToSpan()
        {
            return new Span<CT_ARRAY_CT_COORDINATE>(_begin.ToPointer(), (int)this.lenght());
        }

        /// <summary>
        /// Converts/marshalls a CT_ARRAY_ARRAY_CT_COORDINATE into a CT_COORDINATE[][]
        /// </summary>
        /// <returns>the CT_COORDINATE[][] object[]</returns>
        public CT_COORDINATE[][] ToJaggedArray()
        {
            Int64 length = this.lenght();
            if (length == 0)
            {
                return null;
            }

            CT_COORDINATE[][] jaggedArray = new CT_COORDINATE[length][];

            for (int i = 0; i < length; ++i)
            {
                IntPtr ptr = IntPtr.Add(_begin, i*sizeOf_CT_ARRAY_CT_COORDINATE);
                CT_ARRAY_CT_COORDINATE structure = Marshal.PtrToStructure<CT_ARRAY_CT_COORDINATE>(ptr);
                // Each inner vector is copied on its own. An empty inner vector therefore becomes
                // a null row, not an empty one.
                jaggedArray[i] = structure.ToArray();
            }

            return jaggedArray;
        }

        // Sizes of memory blocks across FFI boundary
        private static int sizeOf_CT_ARRAY_CT_COORDINATE = Marshal.SizeOf(typeof(CT_ARRAY_CT_COORDINATE));
	}
}
