using System;

namespace GalriVo.Base.Helpers
{
    /// <summary>
    /// Default garbage collector helper: while enabled, Collect asks the runtime for a collection
    /// that it may skip; a forced collect always runs a full blocking collection, even when
    /// disabled.
    /// </summary>
    public class GarbageCollectorHelper : IGarbageCollectorHelper
    {
        private bool isEnabled;

        public GarbageCollectorHelper()
        {
            this.isEnabled = true;
        }

        /// <inheritdoc />
        public bool CanDisable => true;

        /// <inheritdoc />
        public void Enable()
        {
            this.isEnabled = true;
        }

        /// <inheritdoc />
        public void Disable()
        {
            this.isEnabled = false;
        }

        /// <inheritdoc />
        public void Collect()
        {
            this.Collect(false);
        }

        /// <inheritdoc />
        public void Collect(bool inForce)
        {
            if (inForce)
            {
                GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, true);
                GC.WaitForPendingFinalizers();
                return;
            }

            if (!this.isEnabled)
                return;

            GC.Collect(GC.MaxGeneration, GCCollectionMode.Optimized, false);
        }
    }
}
