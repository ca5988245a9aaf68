/*
 * Reads a native vector, held as begin, end and capacity pointers, whose elements are
 * CT_ARRAY_DOUBLE vectors, and copies it into managed forms. lenght turns the byte span between
 * _begin and _end into an element count using the marshalled size of CT_ARRAY_DOUBLE, and the
 * indexer, ToSpan and every copying method rely on that count. The indexer and ToSpan work on
 * native memory in place, while ToArray, ToJaggedArray and ToJaggedList copy each element out with
 * Marshal.PtrToStructure. The copying methods return null, not an empty collection, when the count
 * is zero.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Unity.IL2CPP.CompilerServices;

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// CT_ARRAY_ARRAY_DOUBLE
	/// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=8, Size=24)]
    internal struct CT_ARRAY_ARRAY_DOUBLE
	{
        public IntPtr _begin;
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
        [Il2CppSetOption (Option.NullChecks | Option.ArrayBoundsChecks, false)]
        public Int64 lenght()
        {
            // Integer division: a span of exactly three element sizes gives 3, and any leftover
            // bytes are dropped.
            return (this._end.ToInt64() - this._begin.ToInt64())/CT_ARRAY_ARRAY_DOUBLE.sizeOf_CT_ARRAY_DOUBLE;
        }

        /// <summary>
        /// Unsafe.Add does no bounds check, so the caller must keep index below lenght().
        /// </summary>
        public unsafe ref CT_ARRAY_DOUBLE this[int index]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return ref Unsafe.Add(ref Unsafe.AsRef<CT_ARRAY_DOUBLE>(this._begin.ToPointer()), index); }
        }
        
        /// <summary>
        /// Converts/marshalls a CT_ARRAY_ARRAY_DOUBLE into a CT_ARRAY_DOUBLE[]
        /// </summary>
        /// <returns>the CT_ARRAY_DOUBLE[] object[]</returns>
        public CT_ARRAY_DOUBLE[] ToArray()
        {
            Int64 length = this.lenght();
            // Callers must handle null here, since an empty native vector does not become an empty
            // array.
            if (length == 0)
            {
                return null;
            }

            var array = new CT_ARRAY_DOUBLE[length];

            for (int i = 0; i < length; ++i)
            {
                // Each element sits at _begin plus i times the marshalled element size.
                IntPtr ptr = IntPtr.Add(_begin, i*sizeOf_CT_ARRAY_DOUBLE); // size of an individual element
                array[i] = Marshal.PtrToStructure<CT_ARRAY_DOUBLE>(ptr);
            }

            return array;
        }

        public unsafe Span<CT_ARRAY_DOUBLE> ToSpan()
        {
            // The span is not a copy; it reads the native buffer directly and is only valid while
            // that buffer lives.
            return new Span<CT_ARRAY_DOUBLE>(_begin.ToPointer(), (Int32)this.lenght());
        }

        public double[][] ToJaggedArray()
        {
            Int64 length = this.lenght();
            if (length == 0)
            {
                return null;
            }

            var jaggedArray = new double[length][];

            for (int i = 0; i < length; ++i)
            {
                IntPtr ptr = IntPtr.Add(_begin, i*sizeOf_CT_ARRAY_DOUBLE);
                CT_ARRAY_DOUBLE structure = Marshal.PtrToStructure<CT_ARRAY_DOUBLE>(ptr);
                // Each row is produced by the inner vector's own ToArray.
                jaggedArray[i] = structure.ToArray();
            }

            return jaggedArray;
        }

        public List<List<double>> ToJaggedList()
        {
            Int64 length = this.lenght();
            if (length == 0)
            {
                return null;
            }

            // Capacity is preset to the count so the list does not grow while rows are added.
            var jaggedList = new List<List<double>>((int)length);

            for (int i = 0; i < length; ++i)
            {
                IntPtr ptr = IntPtr.Add(_begin, i*sizeOf_CT_ARRAY_DOUBLE);
                CT_ARRAY_DOUBLE structure = Marshal.PtrToStructure<CT_ARRAY_DOUBLE>(ptr);
                jaggedList.Add(structure.ToList());
            }

            return jaggedList;
        }

        // Sizes of memory blocks across FFI boundary
        private static int sizeOf_CT_ARRAY_DOUBLE = Marshal.SizeOf(typeof(CT_ARRAY_DOUBLE));
	}
}
