namespace GalriVo.Geometry.Algos.TriangleNet.Logging {
    /// <summary>
    /// Options for logging.
    /// </summary>
    internal enum LogLevel {
        /// <summary>
        /// Log informational messages.
        /// </summary>
        Info,

        /// <summary>
        /// Log warnings.
        /// </summary>
        Warning,

        /// <summary>
        /// Log errors.
        /// </summary>
        Error
    }
}
