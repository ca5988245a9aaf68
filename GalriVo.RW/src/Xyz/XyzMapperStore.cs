using System;

namespace GalriVo.RW.Xyz
{
    /// <summary>
    /// Use this class to set or employ the Xyz mapper in the Xyz file reader.
    /// </summary>
    public sealed class XyzMapperStore
    {
        #region Attributes

        /// <summary>
        /// Guards creation of the singleton. GetMapper and SetMapper take no lock, so mapper swaps
        /// are not synchronised with readers that are running.
        /// </summary>
        private static readonly object ThreadLock = new object();
        private static XyzMapperStore instance;

        private readonly IXyzMapper defaultItemMapper;
        private IXyzMapper itemMapper;

        #endregion

        #region Properties

        public static XyzMapperStore Current
        {
            get
            {
                lock (ThreadLock)
                {
                    if (instance == null)
                    {
                        instance = new XyzMapperStore();
                    }
                }

                // Reading outside the lock is harmless because the instance is never reset once it
                // has been set.
                return instance;
            }
        }

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// The default mapper is created once and shared by every reader and writer, so its stored
        /// options and factors carry over between uses.
        /// </summary>
        private XyzMapperStore()
        {
            defaultItemMapper = new XyzMapper();
            itemMapper = null;
        }

        #endregion

        #region Methods

        /// <summary>  
        /// Gets the current mapper
        /// </summary>
        public IXyzMapper GetMapper()
        {
            if (itemMapper == null)
            {
                return defaultItemMapper;
            }

            return itemMapper;
        }

        /// <summary>  
        /// Sets the current mapper
        /// </summary>
        /// <param name="inXyzMapper">Mapper</param>
        /// <exception cref="ArgumentNullException">When mapper is null</exception>
        public void SetMapper(IXyzMapper inXyzMapper)
        {
            itemMapper = inXyzMapper ?? throw new ArgumentNullException(nameof(inXyzMapper));
        }

        /// <summary>  
        /// Restores the default mapper
        /// </summary>
        public void RestoreDefault()
        {
            itemMapper = null;
        }

        #endregion
    }
}
