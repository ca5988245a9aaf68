namespace TelmeTroKernel
{
    /// <summary>
    /// Contains constants
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// TelmeTro service name
        /// </summary>
        public const string TelmeTroServiceName = "TelmeTro";

        /// <summary>
        /// Company name
        /// </summary>
        public const string CompanyName = "ObneRix";

        /// <summary>
        /// GalriVo'Server product name
        /// </summary>
        public const string TelmeTroProductName = "GalriVo'Server";

        /// <summary>
        /// GalriVo'Server Admin product name
        /// </summary>
        public const string TelmeTroAdminProductName = "GalriVo'Server Admin";

        /// <summary>
        /// GalriVoUpdater service name
        /// </summary>
        public const string GalriVoUpdaterServiceName = "GalriVoUpdater";

        /// <summary>
        /// GalriVo'Updater product name
        /// </summary>
        public const string GalriVoUpdaterProductName = "GalriVo'Updater";
    }
}
