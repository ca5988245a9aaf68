using GalriVo.Base.Comparers;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Copying informations.
    /// </summary>
    public sealed class CopyingInfos
    {
        /// <summary>
        /// Maps each original to its copy so that an object reached twice in the graph is copied
        /// once, and shared references stay shared in the copy.
        /// </summary>
        private readonly Dictionary<IReferenceable, IReferenceable> copyByOriginalReference;
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public CopyingInfos()
        {
            // Keys are compared by reference. Two distinct originals that are Equals-equal each
            // get their own copy.
            copyByOriginalReference = new Dictionary<IReferenceable, IReferenceable>(
                new ReferenceEqualityComparer<IReferenceable>());
        }

        #region Operations

        /// <summary>
        /// Try get a copy.
        /// </summary>
        /// <param name="inOriginal">Original instance.</param>
        /// <param name="outCopy">Copy.</param>
        /// <returns>TRUE if the copy has been found.</returns>
        public bool TryGetCopy(IReferenceable inOriginal, out IReferenceable outCopy)
        {
            return copyByOriginalReference.TryGetValue(inOriginal, out outCopy);
        }

        /// <summary>
        /// Get a copy.
        /// </summary>
        /// <typeparam name="T">Copy type.</typeparam>
        /// <param name="inOriginal">Original instance.</param>
        /// <returns>Copy if found, null otherwise.</returns>
        public T TryGetCopy<T>(T inOriginal) where T : class, IReferenceable
        {
            IReferenceable copy;
            if (copyByOriginalReference.TryGetValue(inOriginal, out copy))
                return (T)copy;

            return default(T);
        }

        /// <summary>
        /// Add a new copy.
        /// </summary>
        /// <param name="inOriginal">Original.</param>
        /// <param name="inCopy">Copy.</param>
        public void AddCopy(IReferenceable inOriginal, IReferenceable inCopy)
        {
            // Dictionary.Add throws if this original already has a copy. Register each original
            // once only.
            copyByOriginalReference.Add(inOriginal, inCopy);
        }

        /// <summary>
        /// Return a copy.
        /// </summary>
        /// <param name="inOriginal">Original to be copied.</param>
        /// <returns>Copy.</returns>
        public T Copy<T>(T inOriginal) where T : IReferenceable
        {
            IReferenceable referenceable;
            // An original that was already copied returns the existing copy instead of copying
            // again.
            if (TryGetCopy(inOriginal, out referenceable))
                return (T)referenceable;

            // A cache miss delegates to the object's own Copy with this instance, so nested
            // references share the same map.
            return (T)inOriginal.Copy(this);
        }
        /// <summary>
        /// Return a list copy.
        /// </summary>
        /// <param name="inList">Original to be copied.</param>
        /// <returns>Copy.</returns>
        public List<T> Copy<T>(List<T> inList) where T : IReferenceable
        {
            List<T> list = new List<T>(inList.Count);

            for (int i = 0; i < inList.Count; i++)
            {
                list.Add(Copy<T>(inList[i]));
            }

            return list;
        }
        /// <summary>
        /// Return an observablecollection copy.
        /// </summary>
        /// <param name="inList">Original to be copied.</param>
        /// <returns>Copy.</returns>
        public ObservableCollection<T> Copy<T>(ObservableCollection<T> inList) where T : IReferenceable
        {
            ObservableCollection<T> list = new ObservableCollection<T>();

            for (int i = 0; i < inList.Count; i++)
            {
                list.Add(Copy<T>(inList[i]));
            }

            return list;
        }
        /// <summary>
        /// Return an hashset copy.
        /// </summary>
        /// <param name="inSet">Original to be copied.</param>
        /// <returns>Copy.</returns>
        public HashSet<T> Copy<T>(HashSet<T> inSet) where T : IReferenceable
        {
            // The copied set reuses the original's comparer, so duplicates are judged the same
            // way.
            HashSet<T> set = new HashSet<T>(inSet.Comparer);

            foreach (T value in inSet)
            {
                set.Add(Copy<T>(value));
            }

            return set;
        }
        /// <summary>
        /// Return a lists of lists copy.
        /// </summary>
        /// <param name="inList">Original to be copied.</param>
        /// <returns>Copy.</returns>
        public List<List<T>> Copy<T>(List<List<T>> inList) where T : IReferenceable
        {
            List<List<T>> copies = new List<List<T>>(inList.Count);

            for (int i0 = 0; i0 < inList.Count; i0++)
            {
                List<T> list = inList[i0];
                List<T> lCopy = new List<T>(list.Count);
                copies.Add(lCopy);

                for (int i1 = 0; i1 < list.Count; i1++)
                {
                    lCopy.Add(Copy<T>(list[i1]));
                }
            }
            
            return copies;
        }
        /// <summary>
        /// A null list gives null. Null items stay null, and each non-null item copies itself
        /// through this instance.
        /// </summary>
        public List<TReference> CopyReferences<TReference>(List<TReference> inList) where TReference : class, IReference
        {
            if (inList == null)
                return null;

            List<TReference> references = new List<TReference>(inList.Count);
            for (int i = 0; i < inList.Count; i++)
            {
                var item = inList[i];
                references.Add(item == null ? null : (TReference)item.Copy(this));
            }

            return references;
        }
        #endregion

    }
}
