using System;

namespace GalriVo.Core.Types
{
    /// <summary>
    /// Defines the argument of <see cref="ProgressChangedEventHandler"/> delegate.
    /// </summary>
    public sealed class ProgressChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the progress value.
        /// </summary>
        public ProgressValue ProgressPercentage { get; private set; }

        /// <summary>
        /// Gets the user state.
        /// </summary>
        public object UserState { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressChangedEventArgs"/> class.
        /// </summary>
        /// <param name="inProgressPercentage">The progress percentage.</param>
        /// <param name="inUserState">State of the user.</param>
        public ProgressChangedEventArgs(ProgressValue inProgressPercentage, object inUserState)
        {
            // Progress and user state are fixed at construction and cannot be changed by handlers
            // that receive these arguments.
            ProgressPercentage = inProgressPercentage;
            // FileConverter always passes null as the user state, so handlers must accept a null
            // value.
            UserState = inUserState;
        }
    }
}
