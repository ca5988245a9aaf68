/*
 * Holds the result of reading an E57 point-cloud stream as a single root object, Solid, and
 * exposes it through the IFile item queries. Read creates a fresh instance and takes a mapper from
 * the store, applying the options only when they are given. It then hands the stream, the instance
 * and the mapper to the chunk importer, and returns the instance only when the import reports
 * success; otherwise it returns null. Every GetItems overload yields or collects only Solid,
 * filtered by type, so each result holds zero or one item.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using GalriVo.Base.Comparers;
using GalriVo.Core.Geometry;
using GalriVo.Core.RW;
using GalriVo.Core.Types;

namespace GalriVo.RW.E57
{
    public class E57File : IFile
    {
        const int DefaultBufferSize = 1024;
        static readonly Encoding BinaryEncoding = Encoding.ASCII;

        bool isCorrupt;

        public object Solid { get; set; }

        public E57File()
        {
            isCorrupt = false;
            Solid = null;
        }

        public static E57File Read(Stream inStream)
        {
            // Uses no options, no cancellation and no progress reporting.
            return Read(inStream, null, CancellationToken.None, null);
        }

        public static E57File Read(Stream inStream, E57FileReaderOptions inOptions, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Stream.Length needs a seekable stream; a non-seekable one throws
            // NotSupportedException before any parsing starts.
            long totalBytes = inStream.Length;

            IE57Mapper mapper = E57MapperStore.Current.GetMapper();
            // With null options the mapper keeps whatever read settings it came from the store
            // with.
            if (inOptions != null)
            {
                mapper.SetReadOptions(inOptions);
            }

            E57File Ret = new E57File();

            // When the import returns false, the partly filled instance is discarded and the
            // caller gets null.
            if (ImportE57.Chunks(inStream, totalBytes, ParseConfig.Default, Ret, mapper, inCancellationToken, inProgress))
            {
                return Ret;
            }

            return null;
        }

        public bool IsCorrupt
        {
            get => isCorrupt;
            set => isCorrupt = value;
        }

        public bool TryGetCoordinateSystem(out CoordinateSystem outCoordinateSystem)
        {
            // Always reports no coordinate system; when false is returned, callers must ignore the
            // XY_Z out value.
            outCoordinateSystem = CoordinateSystem.XY_Z;
            return false;
        }

        public bool HasRootItem
        {
            get
            {
                // Reports a root item even when Solid is null, so GetRootItem can still return
                // null.
                return true;
            }
        }

        public object GetRootItem()
        {
            return Solid;
        }

        public IEnumerable<object> GetItems()
        {
            if (Solid != null)
                yield return Solid;
        }

        public IEnumerable<object> GetItems(Type inType)
        {
            // Matches the exact runtime type only, so a Solid of a derived type is not returned;
            // the generic overloads instead use an is test and do match subtypes.
            if (Solid != null)
                if (Solid.GetType() == inType)
                    yield return Solid;
        }

        public IEnumerable<TItem> GetItems<TItem>()
        where TItem : class
        {

            if (Solid is TItem item1)
                yield return item1;
        }

        public void GetItems<TItem1>(
          out HashSet<TItem1> outItems1)
          where TItem1 : class
        {
            // The set is created even when it stays empty, compares items by reference, and ends
            // up holding Solid or nothing.
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());

            if (Solid is TItem1 item1)
                outItems1.Add(item1);
        }

        public void GetItems<TItem1, TItem2>(
            out HashSet<TItem1> outItems1,
            out HashSet<TItem2> outItems2)
          where TItem1 : class
          where TItem2 : class
        {
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
            outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());

            // The tests are independent: a Solid that matches several type arguments is added to
            // each matching set. For example, with TItem1 = object, every non-null Solid lands in
            // outItems1.
            if (Solid is TItem1 item1)
                outItems1.Add(item1);
            if (Solid is TItem2 item2)
                outItems2.Add(item2);
        }

        public void GetItems<TItem1, TItem2, TItem3>(
          out HashSet<TItem1> outItems1,
          out HashSet<TItem2> outItems2,
          out HashSet<TItem3> outItems3)
          where TItem1 : class
          where TItem2 : class
          where TItem3 : class
        {
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
            outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());
            outItems3 = new HashSet<TItem3>(new ReferenceEqualityComparer<TItem3>());

            if (Solid is TItem1 item1)
                outItems1.Add(item1);
            if (Solid is TItem2 item2)
                outItems2.Add(item2);
            if (Solid is TItem3 item3)
                outItems3.Add(item3);
        }

        public void GetItems<TItem1, TItem2, TItem3, TItem4>(
        out HashSet<TItem1> outItems1,
        out HashSet<TItem2> outItems2,
        out HashSet<TItem3> outItems3,
        out HashSet<TItem4> outItems4)
        where TItem1 : class
        where TItem2 : class
        where TItem3 : class
        where TItem4 : class
        {
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
            outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());
            outItems3 = new HashSet<TItem3>(new ReferenceEqualityComparer<TItem3>());
            outItems4 = new HashSet<TItem4>(new ReferenceEqualityComparer<TItem4>());

            if (Solid is TItem1 item1)
                outItems1.Add(item1);
            if (Solid is TItem2 item2)
                outItems2.Add(item2);
            if (Solid is TItem3 item3)
                outItems3.Add(item3);
            if (Solid is TItem4 item4)
                outItems4.Add(item4);
        }
    }
}
