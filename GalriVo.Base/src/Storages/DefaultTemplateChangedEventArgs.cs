namespace GalriVo.Base.Storages {
    /// <summary>
    /// Default template changed event arguments
    /// </summary>
    public class DefaultTemplateChangedEventArgs : System.EventArgs {
        /// <summary>
        /// Carries no data; handlers must read the new default themselves.
        /// </summary>
        public DefaultTemplateChangedEventArgs() {
        }
    }
}
