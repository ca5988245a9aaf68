namespace GalriVo.Core.Context
{
    /// <summary>
    /// Represent platform types.
    /// </summary>
    public enum PlatformType
    {
        /// <summary>
        /// The windows platform.
        /// </summary>
        Windows = 0,

        /// <summary>
        /// The linux platform.
        /// </summary>
        Linux = 1,

        /// <summary>
        /// The android platform.
        /// </summary>
        Android = 2,

        /// <summary>
        /// The uwp platform.
        /// </summary>
        UWP = 3,

        /// <summary>
        /// The mac platform.
        /// </summary>
        Mac = 4,

        /// <summary>
        /// Any desktop platform.
        /// </summary>
        Desktop = 5,
    }
}
