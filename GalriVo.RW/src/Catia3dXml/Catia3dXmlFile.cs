/*
 * Holds the objects produced by loading a 3DXML archive and lets callers query them by position or
 * type. Load builds a Catia3dXmlReader with the given options and returns what it reads. That
 * reader returns null when the manifest, root entry or model is missing or unreadable, and
 * otherwise adds at most one item to Solids. Every query reads Solids at call time, so later edits
 * to the list are seen by later calls. Each set-returning overload makes one full pass over the
 * list per requested type.
 */
using GalriVo.Base.Comparers;
using GalriVo.Core.Geometry;
using GalriVo.Core.RW;
using GalriVo.Core.Types;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace GalriVo.RW.Catia3dXml
{
    public class Catia3dXmlFile : IFile
    {
        /// <summary>
        /// Starts false in the constructor and changes only through the IsCorrupt setter.
        /// </summary>
        private bool isCorrupt;
        /// <summary>
        /// Initial capacity is 10; both the list and the property are writable, so callers can
        /// replace or edit the contents after loading.
        /// </summary>
        public List<object> Solids { get; set; }

        public Catia3dXmlFile()
        {
            isCorrupt = false;
            Solids = new List<object>(10);
        }

        /// <summary>
        /// A fresh reader is created per call, so no binder or other reader state carries over
        /// between loads.
        /// </summary>
        public static Catia3dXmlFile Load(Stream inStream, Catia3dXmlFileReaderOptions inOptions, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            Catia3dXmlReader reader = new Catia3dXmlReader(inOptions);
            return reader.Read(inStream, inCancellationToken, inProgress);
        }

        public bool IsCorrupt
        {
            get => isCorrupt;
            set => isCorrupt = value;
        }

        /// <summary>
        /// Always returns false. The out value is XY_Z only because out parameters must be
        /// assigned, so callers should read it only when the result is true.
        /// </summary>
        public bool TryGetCoordinateSystem(out CoordinateSystem outCoordinateSystem)
        {
            outCoordinateSystem = CoordinateSystem.XY_Z;
            return false;
        }

        /// <summary>
        /// True only for exactly one item, so an empty list and a list of several items both report
        /// no root.
        /// </summary>
        public bool HasRootItem => Solids.Count == 1;

        /// <summary>
        /// Reads index 0 without checking, so on an empty list it throws
        /// ArgumentOutOfRangeException; check HasRootItem first.
        /// </summary>
        public object GetRootItem()
        {
            return Solids[0];
        }

        public IEnumerable<object> GetItems()
        {
            return Solids;
        }

        /// <summary>
        /// Matches the exact runtime type only, so subclasses of inType are not returned. Null
        /// entries give a null type and are skipped, unless inType is itself null, in which case
        /// exactly the null entries are yielded.
        /// </summary>
        public IEnumerable<object> GetItems(Type inType)
        {
            for (int i = 0; i < Solids.Count; i++)
            {
                object item = Solids[i];
                if (item?.GetType() == inType)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Unlike the Type overload, the is-test also matches subclasses and implemented
        /// interfaces, and never matches null entries.
        /// </summary>
        public IEnumerable<TItem> GetItems<TItem>() where TItem : class
        {
            for (int i = 0; i < Solids.Count; i++)
            {
                if (Solids[i] is TItem item)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// The set is built with ReferenceEqualityComparer, so entries that this comparer treats as
        /// equal are stored once even if the list repeats them.
        /// </summary>
        public void GetItems<TItem1>(out HashSet<TItem1> outItems1) where TItem1 : class
        {
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());

            for (int i = 0; i < Solids.Count; i++)
            {
                if (Solids[i] is TItem1 item1)
                {
                    outItems1.Add(item1);
                }
            }
        }

        /// <summary>
        /// Each set gets its own pass over Solids, so an item that is both TItem1 and TItem2
        /// appears in both sets.
        /// </summary>
        public void GetItems<TItem1, TItem2>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2)
            where TItem1 : class
            where TItem2 : class
        {
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
            outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());

            for (int i = 0; i < Solids.Count; i++)
            {
                if (Solids[i] is TItem1 item1)
                {
                    outItems1.Add(item1);
                }
            }
            for (int i = 0; i < Solids.Count; i++)
            {
                if (Solids[i] is TItem2 item2)
                {
                    outItems2.Add(item2);
                }
            }
        }

        public void GetItems<TItem1, TItem2, TItem3>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2, out HashSet<TItem3> outItems3)
            where TItem1 : class
            where TItem2 : class
            where TItem3 : class
        {
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
            outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());
            outItems3 = new HashSet<TItem3>(new ReferenceEqualityComparer<TItem3>());

            for (int i = 0; i < Solids.Count; i++)
            {
                if (Solids[i] is TItem1 item1)
                {
                    outItems1.Add(item1);
                }
            }
            for (int i = 0; i < Solids.Count; i++)
            {
                if (Solids[i] is TItem2 item2)
                {
                    outItems2.Add(item2);
                }
            }
            for (int i = 0; i < Solids.Count; i++)
            {
                if (Solids[i] is TItem3 item3)
                {
                    outItems3.Add(item3);
                }
            }
        }

        /// <summary>
        /// Four independent passes; an empty Solids list yields four empty, non-null sets.
        /// </summary>
        public void GetItems<TItem1, TItem2, TItem3, TItem4>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2, out HashSet<TItem3> outItems3, out HashSet<TItem4> outItems4)
            where TItem1 : class
            where TItem2 : class
            where TItem3 : class
            where TItem4 : class
        {
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
            outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());
            outItems3 = new HashSet<TItem3>(new ReferenceEqualityComparer<TItem3>());
            outItems4 = new HashSet<TItem4>(new ReferenceEqualityComparer<TItem4>());

            for (int i = 0; i < Solids.Count; i++)
            {
                if (Solids[i] is TItem1 item1)
                {
                    outItems1.Add(item1);
                }
            }
            for (int i = 0; i < Solids.Count; i++)
            {
                if (Solids[i] is TItem2 item2)
                {
                    outItems2.Add(item2);
                }
            }
            for (int i = 0; i < Solids.Count; i++)
            {
                if (Solids[i] is TItem3 item3)
                {
                    outItems3.Add(item3);
                }
            }
            for (int i = 0; i < Solids.Count; i++)
            {
                if (Solids[i] is TItem4 item4)
                {
                    outItems4.Add(item4);
                }
            }
        }
    }
}
