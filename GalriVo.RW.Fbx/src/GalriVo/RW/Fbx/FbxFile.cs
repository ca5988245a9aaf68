/*
 * Holds the objects produced for one FBX file and the file's coordinate system: up axis, front
 * parity and handedness. Items go into a thread-safe bag, and the GetItems overloads filter that
 * bag by type. The System.Type overload matches exact runtime types only. The generic overloads
 * use an "as" cast, so subclasses and interface implementers also match. The out-parameter
 * overloads fill sets that compare by reference, so one item can land in several sets. The file
 * reports no root item.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using GalriVo.Base.Comparers;
using GalriVo.Core.Geometry;
using GalriVo.Core.RW;

namespace GalriVo.RW.Fbx
{
    public class FbxFile : IFile
    {
        /// <summary>
        /// Only the IsCorrupt setter changes this after construction. Nothing in this class acts on
        /// it.
        /// </summary>
        private bool isCorrupt;

        /// <summary>
        /// A ConcurrentBag lets several threads add items at once. It keeps no insertion order, and
        /// enumerating it walks a snapshot, so items added during a GetItems loop are not seen.
        /// </summary>
        public ConcurrentBag<object> Items { get; }

        private CoordinateSystemUpVector coordinateSystemUpVector;
        private CoordinateSystemFrontVector coordinateSystemFrontVector;
        private CoordinateSystemType coordinateSystemType;

        /// <summary>
        /// Defaults are Y up, odd front parity and right-handed. These hold until a reader sets the
        /// properties.
        /// </summary>
        public FbxFile()
        {
            isCorrupt = false;
            coordinateSystemUpVector = CoordinateSystemUpVector.Y;
            coordinateSystemFrontVector = CoordinateSystemFrontVector.ParityOdd;
            coordinateSystemType = CoordinateSystemType.RightHanded;
            Items = new ConcurrentBag<object>();
        }


        public bool IsCorrupt
        {
            get
            {
                return isCorrupt;
            }
            set
            {
                isCorrupt = value;
            }
        }

        public CoordinateSystemUpVector CoordinateSystemUpVector
        {
            get
            {
                return coordinateSystemUpVector;
            }
            set
            {
                // No change event is raised, so this early return only skips writing the same
                // value again. The same applies to the two setters below.
                if (coordinateSystemUpVector == value)
                {
                    return;
                }

                coordinateSystemUpVector = value;
            }
        }
        public CoordinateSystemFrontVector CoordinateSystemFrontVector
        {
            get
            {
                return coordinateSystemFrontVector;
            }
            set
            {
                if (coordinateSystemFrontVector == value)
                {
                    return;
                }

                coordinateSystemFrontVector = value;
            }
        }
        public CoordinateSystemType CoordinateSystemType
        {
            get
            {
                return coordinateSystemType;
            }
            set
            {
                if (coordinateSystemType == value)
                {
                    return;
                }

                coordinateSystemType = value;
            }
        }

        /// <summary>
        /// Always succeeds and builds a new CoordinateSystem from the three stored values on each
        /// call.
        /// </summary>
        public bool TryGetCoordinateSystem(out CoordinateSystem outCoordinateSystem)
        {
            outCoordinateSystem = new CoordinateSystem(coordinateSystemUpVector, coordinateSystemFrontVector, coordinateSystemType);
            return true;
        }

        #region ISingleItemOwner Members

        /// <summary>
        /// Always false; items are reached only through GetItems.
        /// </summary>
        public bool HasRootItem
        {
            get
            {
                return false;
            }
        }

        #endregion ISingleItemOwner Members

        #region IMultipleItemOwner Members

        /// <summary>
        /// Always null, which matches HasRootItem being false.
        /// </summary>
        public object GetRootItem()
        {
            return null;
        }

        public IEnumerable<object> GetItems()
        {
            return Items;
        }

        /// <summary>
        /// Compares runtime types exactly, so a subclass of inType is not returned. This is an
        /// iterator: filtering runs each time the result is enumerated, not when the method is
        /// called.
        /// </summary>
        public IEnumerable<object> GetItems(System.Type inType)
        {
            foreach (object item in Items)
            {
                if (item.GetType() == inType)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Unlike the System.Type overload, this matches any item assignable to TItem. Null entries
        /// fail the cast and are skipped. Results are produced lazily.
        /// </summary>
        public IEnumerable<TItem> GetItems<TItem>() where TItem : class
        {
            foreach (object item in Items)
            {
                TItem titem = item as TItem;
                if (titem != null)
                {
                    yield return titem;
                }
            }
        }

        /// <summary>
        /// The reference comparer keeps two distinct items even when Equals calls them equal. It
        /// stores one instance only once even if it was added to the bag twice. The set is filled
        /// at once rather than lazily.
        /// </summary>
        public void GetItems<TItem1>(out HashSet<TItem1> outItems1) where TItem1 : class
        {
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
            foreach (object item in Items)
            {
                TItem1 titem = item as TItem1;
                if (titem != null)
                {
                    outItems1.Add(titem);
                }
            }
        }
        /// <summary>
        /// Makes one pass over the bag. An item that casts to both types goes into both sets; for
        /// example, if TItem2 derives from TItem1, every TItem2 is also in outItems1.
        /// </summary>
        public void GetItems<TItem1, TItem2>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2)
            where TItem1 : class
            where TItem2 : class
        {
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
            outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());
            foreach (object item in Items)
            {
                TItem1 titem1 = item as TItem1;
                if (titem1 != null)
                {
                    outItems1.Add(titem1);
                }
                TItem2 titem2 = item as TItem2;
                if (titem2 != null)
                {
                    outItems2.Add(titem2);
                }
            }
        }
        /// <summary>
        /// Same single pass as the two-type overload, with each item tested against all three types
        /// independently.
        /// </summary>
        public void GetItems<TItem1, TItem2, TItem3>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2, out HashSet<TItem3> outItems3)
            where TItem1 : class
            where TItem2 : class
            where TItem3 : class
        {
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
            outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());
            outItems3 = new HashSet<TItem3>(new ReferenceEqualityComparer<TItem3>());
            foreach (object item in Items)
            {
                TItem1 titem1 = item as TItem1;
                if (titem1 != null)
                {
                    outItems1.Add(titem1);
                }
                TItem2 titem2 = item as TItem2;
                if (titem2 != null)
                {
                    outItems2.Add(titem2);
                }
                TItem3 titem3 = item as TItem3;
                if (titem3 != null)
                {
                    outItems3.Add(titem3);
                }
            }
        }
        /// <summary>
        /// Same pattern with four sets. Each cast is tested on its own, so one item can appear in
        /// up to four sets.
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
            foreach (object item in Items)
            {
                TItem1 titem1 = item as TItem1;
                if (titem1 != null)
                {
                    outItems1.Add(titem1);
                }
                TItem2 titem2 = item as TItem2;
                if (titem2 != null)
                {
                    outItems2.Add(titem2);
                }
                TItem3 titem3 = item as TItem3;
                if (titem3 != null)
                {
                    outItems3.Add(titem3);
                }
                TItem4 titem4 = item as TItem4;
                if (titem4 != null)
                {
                    outItems4.Add(titem4);
                }
            }
        }

        #endregion IMultipleItemOwner Members
    }
}
