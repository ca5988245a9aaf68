using System;
using System.Runtime.CompilerServices;

namespace GalriVo.Base.UI.ViewModels
{
    /// <summary>
    /// Represents options to create viewmodel.
    /// </summary>
    [Flags]
    public enum ViewModelCreationOptions
    {
        /// <summary>
        /// None options.
        /// </summary>
        None = 0,

        /// <summary>
        /// Do nothing except filling the command context.
        /// </summary>
        FillCommandContextOnly = 1,

        /// <summary>
        /// Do nothing except filling the command context and call view process.
        /// </summary>
        CreateAndProcess = 2,

        /// <summary>
        /// Automatically create the view related to view model.
        /// </summary>
        CreateView = 4,

        /// <summary>
        /// Automatically create and attach the view related to view model.
        /// </summary>
        AttachView = 8,

        /// <summary>
        /// Automatically attach the main view to command view.
        /// </summary>
        AttachToMainWindow = 16,

        /// <summary>
        /// Automatically call view process.
        /// </summary>
        ViewProcess = 32,

        /// <summary>
        /// Automatically call command execution.
        /// </summary>
        CommandExecution = 64,

        /// <summary>
        /// Automatically detach the view from the view model and destroy it.
        /// </summary>
        DetachAndDestroyView = 128,

        /// <summary>
        /// Automatically close the command context.
        /// </summary>
        CloseCommandContext = 256
    }

    /// <summary>
    /// Represents some helpers for <see cref="ViewModelCreationOptions"/> class.
    /// </summary>
    public static class ViewModelCreationOptionsExtensions
    {
        #region Methods

        /// <summary>
        /// Check if the <see cref="ViewModelCreationOptions"/> contains the <see cref="ViewModelCreationOptions"/> to check.
        /// </summary>
        /// <param name="inViewModelCreationOptions">The <see cref="ViewModelCreationOptions"/>.</param>
        /// <param name="inToCheck">The <see cref="ViewModelCreationOptions"/> to check.</param>
        /// <returns>True if the <see cref="ViewModelCreationOptions"/> contains the element to check, otherwise, False.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this ViewModelCreationOptions inViewModelCreationOptions, ViewModelCreationOptions inToCheck)
        {
            // Every bit of inToCheck must be set; checking against None always returns true. For
            // example, CreateView|AttachView contains CreateView (4) but not
            // CreateView|ViewProcess (36).
            return (inViewModelCreationOptions & inToCheck) == inToCheck;
        }

        #endregion Methods
    }
}
