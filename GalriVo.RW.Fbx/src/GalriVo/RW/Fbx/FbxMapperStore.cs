/*
 * Process-wide holder that decides which IFbxMapper callers receive. It returns a custom mapper if
 * one was set, and otherwise the FbxMapper created together with the store.
 */
using System;

namespace GalriVo.RW.Fbx
{
    public sealed class FbxMapperStore
    {
        private static FbxMapperStore instance;

        private static readonly object ThreadLock = new object();

        /// <summary>
        /// Creates the store lazily inside the lock, so concurrent first calls still get a single
        /// instance.
        /// </summary>
        public static FbxMapperStore Current
        {
            get
            {
                lock (ThreadLock)
                {
                    if (instance == null)
                    {
                        instance = new FbxMapperStore();
                    }

                    return instance;
                }
            }
        }

        private readonly IFbxMapper defaultItemMapper;
        private IFbxMapper itemMapper;

        private FbxMapperStore()
        {
            defaultItemMapper = new FbxMapper();
            itemMapper = null;
        }

        /// <summary>
        /// Returns the default mapper whenever no custom mapper is set, and the same default object
        /// on every call.
        /// </summary>
        public IFbxMapper GetMapper()
        {
            if (itemMapper == null)
            {
                return defaultItemMapper;
            }
            else
            {
                return itemMapper;
            }
        }

        public void SetMapper(IFbxMapper inFbxMapper)
        {
            // Null is rejected, so RestoreDefault is the only way to return to the default mapper.
            itemMapper = inFbxMapper ?? throw new ArgumentNullException("inFbxMapper");
        }

        public void RestoreDefault()
        {
            itemMapper = null;
        }
    }
}
