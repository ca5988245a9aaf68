namespace GalriVo.RW.Las
{
    /// <summary>
    /// Represents a dynamic mapper store.
    /// </summary>
    public sealed class LasMapperStore
    {
        private static readonly object ThreadLock = new object();
        private static LasMapperStore instance;

        private readonly ILasMapper defaultItemMapper;
        private ILasMapper itemMapper;

        #region Singleton
        
        /// <summary>
        /// Obtient l'instance courante.
        /// </summary>
        public static LasMapperStore Current
        {
            get
            {
                // The lock ensures only one instance is ever created, even with concurrent first
                // calls.
                lock (ThreadLock)
                {
                    if (instance is null)
                    {
                        instance = new LasMapperStore();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LasMapperStore"/> class.
        /// </summary>
        LasMapperStore()
        {
            defaultItemMapper = new LasMapper();
            itemMapper = null;
        }

        #endregion

        /// <summary>
        /// Gets the current mapper.
        /// </summary>
        /// <returns>The current mapper or the default mapper if the current is null.</returns>
        public ILasMapper GetMapper()
        {
            // With no mapper set, the default LasMapper created in the constructor is returned, so
            // the result is never null.
            if (itemMapper is null)
            {
                return defaultItemMapper;
            }
            return itemMapper;
        }

        /// <summary>
        /// Sets the current mapper.
        /// </summary>
        /// <param name="inLasMapper">The mapper to use.</param>
        public void SetMapper(ILasMapper inLasMapper)
        {
            // Null is rejected; use RestoreDefault to return to the default mapper. Readers and
            // writers fetch the mapper in their constructors, so a change affects only those
            // created afterwards.
            itemMapper = inLasMapper ?? throw new System.ArgumentNullException(nameof(inLasMapper));
        }
        
        /// <summary>
        /// Restores the default mapper.
        /// </summary>
        public void RestoreDefault()
        {
            itemMapper = null;
        }
    }
}
