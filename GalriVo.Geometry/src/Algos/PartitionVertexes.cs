/*
 * Keeps an ordered loop of partition vertices with inner-loop and periodic flags, and exposes it
 * as an IList by forwarding to VertexList. Add and AddRange drop a vertex equal to the one before
 * it and, on a periodic loop, one equal to the first vertex. Insert, the indexer and the
 * constructors store vertices as given. Winding is read from the shoelace sum, and SetOrientation
 * reverses the list to flip it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Base.Geometry;
using GalriVo.Base.Extensions;

namespace GalriVo.Geometry.Algos
{
    public class PartitionVertexes : IEquatable<PartitionVertexes>, IList<PartitionVertex>
    {
        #region Fields
        public bool             IsInnerLoop;
        public bool             IsPeriodic;
        public List<PartitionVertex> VertexList;
        #endregion

        #region Constructors
        public PartitionVertexes()
            : this(10)
        {
        }
        /// <summary>
        /// inSize is only the initial capacity; the list starts empty.
        /// </summary>
        public PartitionVertexes(int inSize)
        {
            this.IsInnerLoop    = false;
            this.IsPeriodic     = false;
            this.VertexList = new List<PartitionVertex>(inSize);
        }
        public PartitionVertexes(PartitionVertex inPoint1, PartitionVertex inPoint2)
        {
            this.IsInnerLoop    = false;
            this.IsPeriodic     = false;
            this.VertexList = new List<PartitionVertex>(2) 
            {  
                inPoint1,  
                inPoint2
            };
        }
        public PartitionVertexes(PartitionVertex inPoint1, PartitionVertex inPoint2, PartitionVertex inPoint3)
        {
            this.IsInnerLoop    = false;
            this.IsPeriodic     = false;
            this.VertexList = new List<PartitionVertex>(3) 
            {  
                inPoint1,  
                inPoint2,
                inPoint3
            };
        }
        public PartitionVertexes(PartitionVertex[] inPointArray)
        {
            this.IsInnerLoop    = false;
            this.IsPeriodic     = false;
            this.VertexList = new List<PartitionVertex>(inPointArray);
        }
        /// <summary>
        /// Copies the loop flags and wraps each point of the mesh-maker list in a new
        /// PartitionVertex, in order.
        /// </summary>
        public PartitionVertexes(MeshMakerPointList inMeshMakerPointList)
        {
            this.IsInnerLoop    = inMeshMakerPointList.IsInnerLoop;
            this.IsPeriodic     = inMeshMakerPointList.IsPeriodic;
            this.VertexList = new List<PartitionVertex>(inMeshMakerPointList.Count);

            for (int i = 0; i < inMeshMakerPointList.Count; i++)
                this.VertexList.Add(new PartitionVertex(inMeshMakerPointList[i]));
        }

        /// <summary>
        /// Copies vertices from inStartIndex up to but not including inEndIndex, wrapping past the
        /// end when inEndIndex is not greater than inStartIndex. With 6 vertices, start 4 and end 2
        /// gives 4, 5, 0, 1, and start equal to end copies the whole loop beginning at start. The
        /// new loop is neither inner nor periodic.
        /// </summary>
        public PartitionVertexes(PartitionVertexes inPartitionVertexes, int inStartIndex, int inEndIndex)
        {
            this.IsInnerLoop = false;
            this.IsPeriodic  = false;

            bool lHasPoints = inEndIndex > inStartIndex;

            int  lListSize = lHasPoints ? inEndIndex - inStartIndex : inPartitionVertexes.VertexList.Count - inStartIndex + inEndIndex;
           
            // The capacity leaves room for two more vertices beyond the copied run.
            lListSize += 2;

            this.VertexList = new List<PartitionVertex>(lListSize);

            if (lHasPoints)
            {
                for (int i = inStartIndex; i < inEndIndex; i++)
                    this.VertexList.Add(inPartitionVertexes[i]);
            }
            else
            {
                for (int i = inStartIndex; i < inPartitionVertexes.VertexList.Count; i++)
                    this.VertexList.Add(inPartitionVertexes[i]);

                for (int i = 0; i < inEndIndex; i++)
                    this.VertexList.Add(inPartitionVertexes[i]);
            }
        }
        /// <summary>
        /// The list itself is new, so adding or removing vertices here leaves the source list
        /// unchanged.
        /// </summary>
        public PartitionVertexes(PartitionVertexes inPartitionVertexes)
        {
            this.IsInnerLoop = inPartitionVertexes.IsInnerLoop;
            this.IsPeriodic  = inPartitionVertexes.IsPeriodic;

            this.VertexList  = new List<PartitionVertex>(inPartitionVertexes.VertexList);
        }
        #endregion

        public override bool Equals(object obj)
        {
            return this.Equals(obj as PartitionVertexes);
        }

        /// <summary>
        /// The hash comes from the object's identity via RuntimeHelpers, not from the flags or
        /// vertices that Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }


        #region SetIsPeriodic
        /// <summary>
        /// Turning periodic on drops a trailing vertex whose point id matches the first one's,
        /// since a periodic loop closes on itself. This reads VertexList[0], so the list must not
        /// be empty; turning the flag off leaves the vertices alone.
        /// </summary>
        public void SetIsPeriodic(bool inIsPeriodic)
        {
            this.IsPeriodic = inIsPeriodic;

            if (this.IsPeriodic)
            {
                if (this.VertexList[0].Point.Id == this.VertexList[this.VertexList.Count - 1].Point.Id)
                    this.VertexList.RemoveAt(this.VertexList.Count - 1);
            }
        }
        #endregion

        #region GetOrientation
        /// <summary>
        /// Unknown is 0; CCW and CW carry the sign of the shoelace sum.
        /// </summary>
        public enum Orientation
        {
            Unknown,
            CCW = 1,
            CW = -1
        }

        /// <summary>
        /// Sums X1·Y2 - X2·Y1 over every edge, with the last vertex joining back to the first,
        /// which gives twice the signed area. The unit square (0,0), (1,0), (1,1), (0,1) sums 0 + 1
        /// + 1 + 0 = 2, so it is CCW. An empty loop, or one whose sum is zero within tolerance,
        /// gives Unknown.
        /// </summary>
        public Orientation GetOrientation()
        {
            double lSum = 0;

            for (int i = 0; i < this.VertexList.Count; i++)
            {
               Point2D lPoint1 = this.VertexList[i].Point.Po2D;

               int lIndex = (i == (this.VertexList.Count - 1)) ? 0 : i + 1;

               Point2D lPoint2 = this.VertexList[lIndex].Point.Po2D;

               lSum += lPoint1.X * lPoint2.Y - lPoint2.X * lPoint1.Y;
            }
            
            if (lSum.EqualsWithTolFast(0))
                return Orientation.Unknown;

            return (lSum > 0) ? Orientation.CCW : Orientation.CW;
        }
        #endregion

        #region SetOrientation
        /// <summary>
        /// Reversing the order negates the shoelace sum; a loop of Unknown orientation is left as
        /// it is.
        /// </summary>
        public void SetOrientation(Orientation inOrientation)
        {
            Orientation lOiginalOrientation = this.GetOrientation();

            if (lOiginalOrientation == Orientation.Unknown)
                return;

            if (lOiginalOrientation == inOrientation)
                return;

            this.VertexList.Reverse();
        }
        #endregion

        #region Equals
        /// <summary>
        /// IsInnerLoop is not compared; the loops are equal when their periodic flags match and
        /// ListEquals holds for their vertex lists.
        /// </summary>
        public bool Equals(PartitionVertexes other)
        {
            if (other == null)
                return false;

            if (this.IsPeriodic != other.IsPeriodic)
                return false;

            if (!VertexList.ListEquals<PartitionVertex>(other.VertexList))
                return false;

            return true;
        }
        #endregion

        #region Implementation of interface IList
        #region GetEnumerator
        public IEnumerator<PartitionVertex> GetEnumerator()
        {
            return this.VertexList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion

        #region Add
        /// <summary>
        /// Skips item when it equals the current last vertex, and on a periodic loop also when it
        /// equals the first vertex, so consecutive duplicates and a repeated closing point are not
        /// added this way.
        /// </summary>
        public void Add(PartitionVertex item)
        {
            if (this.VertexList.Count > 0)
            {
                if (this.VertexList[this.VertexList.Count - 1].Equals(item))
                    return;

                if (this.IsPeriodic)
                {
                    if (this.VertexList[0].Equals(item))
                        return;
                }

            }
            this.VertexList.Add(item);
        }
        #endregion

        #region AddRange
        public void AddRange(IEnumerable<PartitionVertex> collection)
        {
            this.VertexList.AddRange(Check(this.VertexList, this.IsPeriodic, collection));
        }
        #endregion

        #region Check
        /// <summary>
        /// Applies the rules of Add to a batch. The first incoming vertex is dropped when it equals
        /// the list's last vertex, and any vertex equal to the incoming one before it is dropped.
        /// On a periodic list the final vertex is dropped when it equals the list's first. The
        /// input is copied to an array so neighbours can be compared by index. For list [A, B] and
        /// incoming [B, C, C, A] on a periodic loop, only C is yielded.
        /// </summary>
        private static IEnumerable<PartitionVertex> Check(IList<PartitionVertex> inOriginalList, bool inIsPeriodic, IEnumerable<PartitionVertex> collection)
        {
            PartitionVertex[] lArray = collection.ToArray();

            for (int i = 0; i < lArray.Length; i++)
            {
                PartitionVertex iPoint = lArray[i];

                if (i == 0 && inOriginalList.Count > 0)
                {
                    if (inOriginalList[inOriginalList.Count - 1].Equals(iPoint))
                        continue;
                }

                if (i > 0 && lArray[i - 1].Equals(iPoint))
                    continue;

                if (inIsPeriodic && i == lArray.Length - 1 && inOriginalList.Count > 0)
                {
                    if (inOriginalList[0].Equals(iPoint))
                        continue;
                }

                yield return iPoint;
            }
        }
        #endregion        

        #region Clear
        public void Clear()
        {
            this.VertexList.Clear();
        }
        #endregion

        #region Contains
        /// <summary>
        /// Contains, IndexOf and Remove match vertices through the equality of PartitionVertex.
        /// </summary>
        public bool Contains(PartitionVertex item)
        {
            return this.VertexList.Contains(item);
        }
        #endregion

        #region CopyTo
        public void CopyTo(PartitionVertex[] array, int arrayIndex)
        {
            this.VertexList.CopyTo(array, arrayIndex);
        }
        #endregion

        #region Remove
        public bool Remove(PartitionVertex item)
        {
            return this.VertexList.Remove(item);
        }
        #endregion

        #region Count
        public int Count
        {
            get
            {
                return this.VertexList.Count;
            }
        }
        #endregion

        #region IsReadOnly
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region IndexOf
        public int IndexOf(PartitionVertex item)
        {
            return this.VertexList.IndexOf(item);
        }
        #endregion

        #region Insert
        /// <summary>
        /// Inserts as given, without the duplicate checks of Add and AddRange.
        /// </summary>
        public void Insert(int index, PartitionVertex item)
        {
            this.VertexList.Insert(index, item);
        }
        #endregion

        #region RemoveAt
        public void RemoveAt(int index)
        {
            this.VertexList.RemoveAt(index);
        }
        #endregion

        #region Reverse
        public void Reverse()
        {
            this.VertexList.Reverse();
        }
        #endregion

        #region Reverse
        public void Reverse(int index, int count)
        {
            this.VertexList.Reverse(index, count);
        }
        #endregion

        #region this[...]
        /// <summary>
        /// The setter replaces a vertex as given, without duplicate checks.
        /// </summary>
        public PartitionVertex this[int index]
        {
            get
            {
                return this.VertexList[index];
            }
            set
            {
                this.VertexList[index] = value;
            }
        }
        #endregion
        #endregion
    }
}
