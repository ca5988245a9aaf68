using GalriVo.Base.Editables;
using System;

namespace GalriVo.Base.Options
{
    /// <summary>
    /// Group of user options that the options manager can save, import, export and synchronise.
    /// </summary>
    public interface IOptions : IEditable
    {
        /// <summary>
        /// Is synchronizable ?
        /// </summary>
        bool IsSynchronizable { get; }

        /// <summary>
        /// Combined modification flags for this option group, for example whether a change needs a
        /// restart.
        /// </summary>
        OptionModifications Modification { get; }

        /// <summary>
        /// Last modification date
        /// </summary>
        DateTime LastModificationDate { get; set; }

        /// <summary>
        /// Get the option modification for a specific property
        /// </summary>
        /// <param name="inPropertyName"></param>
        /// <returns></returns>
        OptionModifications GetOptionModification(string inPropertyName);
    }
}
