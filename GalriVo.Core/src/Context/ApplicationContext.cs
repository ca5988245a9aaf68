namespace GalriVo.Core.Context
{
    /// <summary>
    /// Represent the application context.
    /// </summary>
    public static class ApplicationContext
    {
        /// <summary>
        /// Gets or sets the current context.
        /// </summary>
        /// <value>
        /// The current.
        /// </value>
        public static IApplicationContext Current { get; set; }
    }
}
