namespace GalriVo.Base.Helpers
{
    /// <summary>
    /// Represents a helper for the garbage collector.
    /// </summary>
    public interface IGarbageCollectorHelper
    {
        /// <summary>
        /// Gets if the garbage collector can be disabled.
        /// </summary>
        bool CanDisable { get; }

        /// <summary>
        ///Enables garbage collection helping in case of disabled. 
        /// </summary>
        void Enable();

        /// <summary>
        ///Disables garbage collection helping in case of disabled. 
        /// </summary>
        void Disable();

        /// <summary>
        /// Tries to collect unreferenced object (if manager is enabled and collect was requested).
        /// </summary>
        void Collect();

        /// <summary>
        /// Tries to collect unreferenced object (if manager is enabled and collect was requested).
        /// </summary>
        /// <param name="inForce">forces the garbage collector to be performed.</param>
        void Collect(bool inForce);
    }
}
