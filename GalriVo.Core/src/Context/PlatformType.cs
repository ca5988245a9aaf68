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

        /// <summary>
        /// The iOS platform.
        /// </summary>
        IOS = 6,

        /// <summary>
        /// The Nintendo Switch platform.
        /// </summary>
        Switch = 7,

        /// <summary>
        /// The PlayStation 4 platform.
        /// </summary>
        PS4 = 8,

        /// <summary>
        /// The Xbox One platform.
        /// </summary>
        XboxOne = 9,

        /// <summary>
        /// Mobile platforms.
        /// </summary>
        Mobile = 10,

        /// <summary>
        /// The web platform.
        /// </summary>
        Web = 11,
    }
}
