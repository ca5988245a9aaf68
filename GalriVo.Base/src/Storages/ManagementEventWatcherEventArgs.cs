namespace GalriVo.Base.Storages {
    /// <summary>
    /// INotifyDriveModification event arguments
    /// </summary>
    public class ManagementEventWatcherEventArgs : System.EventArgs {
        /// <summary>
        /// The event type
        /// </summary>
        public readonly global::GalriVo.Base.Storages.ManagementEventWatcherEventType EventType;

        /// <summary>
        /// The drive name
        /// </summary>
        public readonly string DriveName;

        /// <summary>
        /// Values are fixed at construction because the fields are read-only.
        /// </summary>
        public ManagementEventWatcherEventArgs(global::GalriVo.Base.Storages.ManagementEventWatcherEventType inEventType, string inDriveName) {
            EventType = inEventType;
            DriveName = inDriveName;
        }
    }
}
