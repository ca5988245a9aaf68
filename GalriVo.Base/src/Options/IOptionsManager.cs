using GalriVo.Core.Types;
using GalriVo.Base.Data;
using GalriVo.Base.Editables;
using GalriVo.Base.Options;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using System.Threading.Tasks;

namespace GalriVo.Base.Options
{
    /// <summary>
    /// Creates, filters and sorts option groups and handles their persistence.
    /// </summary>
    public interface IOptionsManager : IInstancesFactory<IOptions>, IFilterable<IOptions>, ISortable<IOptions>, IEditable
    {
        #region Methods

        /// <summary>
        /// Get options
        /// </summary>
        /// <param name="inType"></param>
        /// <returns></returns>
        IOptions GetOptions(System.Type inType);

        /// <summary>
        /// Get options
        /// </summary>
        /// <typeparam name="TOptions"></typeparam>
        /// <returns></returns>
        TOptions GetOptions<TOptions>() where TOptions : IOptions;

        /// <summary>
        /// Load options
        /// </summary>
        /// <returns></returns>
        bool Load();

        /// <summary>
        /// Save options
        /// </summary>
        /// <returns></returns>
        bool Save();

        /// <summary>
        /// Save options asynchronously
        /// </summary>
        /// <returns></returns>
        Task<bool> SaveAsync();

        /// <summary>
        /// Import options.
        /// Settle options from a specific file.
        /// </summary>
        /// <param name="inFile"></param>
        /// <returns></returns>
        /// <remarks>This function takes into account the last modification date.
        /// A restart is necessary to load options from a file.</remarks>
        ImportReturn Import(string inFile);

        /// <summary>
        /// Export options.
        /// Serialize options into a file.
        /// </summary>
        /// <param name="inFile"></param>
        /// <returns></returns>
        bool Export(string inFile);

        /// <summary>
        /// Get or set ```Reset``` flag.
        /// When application quits, options are deleted if ```Reset``` is true.
        /// </summary>
        bool Reset { get; set; }

        /// <summary>
        /// Compares local options with inSettingsData; the result says whether they were merged,
        /// were already up to date or failed, and outSettingsData carries the resulting settings.
        /// </summary>
        OptionsSynchronization Synchronize(ISettingsData inSettingsData, out ISettingsData outSettingsData);

        #endregion Methods

        #region Events

        /// <summary>
        /// Raised after options have been changed.
        /// </summary>
        event OptionsModifiedEventHandler OptionsModified;

        #endregion Events

    }
}
