namespace GalriVo.Base.Storages {
    /// <summary>
    /// ITemplatesDirectory event arguments
    /// </summary>
    public class TemplatesDirectoryChangedEventArgs : System.EventArgs {
        /// <summary>
        /// Carries no data; handlers must query the templates directory themselves.
        /// </summary>
        public TemplatesDirectoryChangedEventArgs() {
        }
    }
}
