namespace GalriVo.RW.E57
{
    /// <summary>
    /// Represents a dynamic mapper store.
    /// </summary>
    public sealed class E57MapperStore
    {
        private static readonly object ThreadLock = new object();
        private static E57MapperStore instance;

        private readonly IE57Mapper defaultItemMapper;
        private IE57Mapper itemMapper;

        #region Singleton
        
        /// <summary>
        /// Obtient l'instance courante.
        /// </summary>
        public static E57MapperStore Current
        {
            get
            {
                // The lock ensures only one instance is ever created, even with concurrent first
                // calls.
                lock (ThreadLock)
                {
                    if (instance is null)
                    {
                        instance = new E57MapperStore();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="E57MapperStore"/> class.
        /// </summary>
        E57MapperStore()
        {
            defaultItemMapper = new E57Mapper();
            itemMapper = null;
        }

        #endregion

        /// <summary>
        /// Gets the current mapper.
        /// </summary>
        /// <returns>The current mapper or the default mapper if the current is null.</returns>
        public IE57Mapper GetMapper()
        {
            // With no mapper set, the default E57Mapper created in the constructor is returned, so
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
        /// <param name="inE57Mapper">The mapper to use.</param>
        public void SetMapper(IE57Mapper inE57Mapper)
        {
            // Null is rejected; use RestoreDefault to return to the default mapper. E57File.Read
            // fetches the mapper at each read.
            itemMapper = inE57Mapper ?? throw new System.ArgumentNullException(nameof(inE57Mapper));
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
