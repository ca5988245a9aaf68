/*
 * Walks a list once around, starting at StartingIndex and wrapping past the end, or past the start
 * when InverseLoop is set. The object is both the enumerator and the enumerable, so each
 * GetEnumerator call hands out this same cursor, and enumerating a second time needs Reset first.
 */
using System.Collections;
using System.Collections.Generic;

namespace GalriVo.Base.Types
{
    public sealed class CircularEnumerator<T> : IEnumerator<T>, IEnumerable<T>
    {
        #region Accessors & Properties

        #region List

        private readonly IList<T> list;

        public int StartingIndex { get; private set; }

        public int CurrentIndex { get; private set; }

        public bool InverseLoop { get; private set; }

        #endregion
        
        #endregion

        #region Methods
        
        public CircularEnumerator(IList<T> inList) : this(inList, 0, false)
        {
        }

        public CircularEnumerator(IList<T> inList, int inStartingIndex) : this(inList, inStartingIndex, false)
        {
        }

        public CircularEnumerator(IList<T> inList, int inStartingIndex, bool inInverseLoop)
        {
            StartingIndex = inStartingIndex;
            // -1 marks a cursor that has not started yet; Reset sets it back to this value.
            CurrentIndex = -1;
            InverseLoop = inInverseLoop;
            list = inList;
        }

        public T Current => list[CurrentIndex];

        object IEnumerator.Current => list[CurrentIndex];

        #region IEnumerator

        public bool MoveNext()
        {
            // An empty list yields nothing. The first call yields StartingIndex itself.
            if (list.Count == 0)
            {
                return false;
            }
            if (CurrentIndex == -1)
            {
                CurrentIndex = StartingIndex;
                return true;
            }
            if (InverseLoop)
            {
                CurrentIndex--;
                if (CurrentIndex < 0)
                {
                    CurrentIndex = list.Count - 1;
                }
            }
            else
            {
                CurrentIndex++;
                // Wraps forward; with four items, index 3 becomes 0.
                CurrentIndex %= list.Count;
            }
            // Stops once the cursor returns to the start, so each index is yielded once: four
            // items from start 2 give 2, 3, 0, 1, or 2, 1, 0, 3 when moving backward.
            return StartingIndex != CurrentIndex;
        }

        public void Reset()
        {
            CurrentIndex = -1;
        }

        public void Dispose()
        {
        }

        #endregion

        #region IEnumerable

        public IEnumerator<T> GetEnumerator()
        {
            // Returns the shared cursor itself, not a fresh copy, so two loops over it interfere.
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this;
        }

        #endregion

        #endregion
    }
}
