using System;
using System.Runtime.CompilerServices;

namespace GalriVo.Base.UI.Generators
{
    /// <summary>
    /// Represents the different options to generate control.
    /// </summary>
    [Flags]
    public enum ControlGeneratorOptions
    {
        /// <summary>
        /// None options.
        /// </summary>
        None = 0,

        /// <summary>
        /// Generate label.
        /// </summary>
        Label = 1,

        /// <summary>
        /// Generate controllers.
        /// </summary>
        Controllers = 2,

        /// <summary>
        /// Generate only visible element.
        /// </summary>
        VisibleOnly = 4,

        /// <summary>
        /// Generate selectors.
        /// </summary>
        Selectors = 8
    }

    /// <summary>
    /// Represents some helpers for <see cref="ControlGeneratorOptions"/> class.
    /// </summary>
    public static class ControlGeneratorOptionsExtensions
    {
        #region Methods

        /// <summary>
        /// Check if the <see cref="ControlGeneratorOptions"/> contains the <see cref="ControlGeneratorOptions"/> to check.
        /// </summary>
        /// <param name="inGenerateControlOptions">The <see cref="ControlGeneratorOptions"/>.</param>
        /// <param name="inToCheck">The <see cref="ControlGeneratorOptions"/> to check.</param>
        /// <returns>True if the <see cref="ControlGeneratorOptions"/> contains the element to check, otherwise, False.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this ControlGeneratorOptions inGenerateControlOptions, ControlGeneratorOptions inToCheck)
        {
            // Every bit of inToCheck must be set; None always matches. For example,
            // Label|VisibleOnly (5) contains Label (1) but not Label|Controllers (3).
            return (inGenerateControlOptions & inToCheck) == inToCheck;
        }

        #endregion Methods
    }
}
