/*
 * Holds one process-wide choice of IWavefrontObjMapper. A lazily created singleton keeps the
 * built-in WavefrontObjMapper, whose methods do nothing, and an optional override. SetMapper
 * installs the override, GetMapper returns it when set and the default otherwise, and
 * RestoreDefault drops it.
 */
using System;

namespace GalriVo.RW.WavefrontObj
{
    public sealed class WavefrontObjMapperStore
    {
        #region Fields

        private static WavefrontObjMapperStore instance;
        private static readonly object ThreadLock = new object();
        private readonly IWavefrontObjMapper defaultItemMapper;
        private IWavefrontObjMapper itemMapper;

        #endregion

    

        public static WavefrontObjMapperStore Current
        {
            get
            {
                // The lock ensures that concurrent first accesses create only one instance; every
                // later access still takes the lock before returning it.
                lock (ThreadLock)
                {
                    if (instance == null)
                        instance = new WavefrontObjMapperStore();
                }
                return instance;
            }
        }

        #region Fonctions privées

        /// <summary>
        /// Creator
        /// </summary>
        private WavefrontObjMapperStore()
        {
            defaultItemMapper = new WavefrontObjMapper();
            // Null means no override is set, so GetMapper falls back to defaultItemMapper.
            itemMapper = null;
        }

        #endregion
        #region Interactions avec la classe

        /// <summary>
        /// Returns a mapper.
        /// </summary>
        public IWavefrontObjMapper GetMapper()
        {
            if (null == itemMapper)
                return defaultItemMapper;
            else
                return itemMapper;
        }

        /// <summary>
        /// Assigns a <see cref="IWavefrontObjMapper"/> to the field
        /// </summary>
        public void SetMapper(IWavefrontObjMapper inWavefrontObjMapper)
        {
            // Null is rejected here; RestoreDefault is the way back to the default mapper.
            if (null == inWavefrontObjMapper)
                throw new ArgumentNullException(nameof(inWavefrontObjMapper));

            itemMapper = inWavefrontObjMapper;
        }

        /// <summary>
        /// Re-assigns the default mapper.
        /// </summary>
        public void RestoreDefault()
        {
            itemMapper = null; 
        }
        #endregion
    }

}
