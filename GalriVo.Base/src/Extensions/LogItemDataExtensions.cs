/*
 * Turns log item data into an error view. It wraps the data in a LogItem, asks that item for a
 * view, then creates a view model and attaches the view to it. Null data, a null view or any
 * exception along the way yields null instead of an error.
 */
using GalriVo.Base.Data;
using GalriVo.Base.Editables;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;

namespace GalriVo.Base.Extensions
{
    public static class LogItemDataExtensions
    {
        public static IView CreateErrorView(this LogItemData inLogItemData)
        {
            if (inLogItemData == null)
            {
                return null;
            }

            try
            {
                var logItem = new LogItem { Data = inLogItemData };
                var view = logItem.CreateView(ViewCreationOptions.None);
                if (view == null)
                {
                    return null;
                }
                var viewModel = logItem.CreateViewModel(null, ViewModelCreationOptions.None);
                viewModel.AttachView(view);
                return view;
            }
            catch
            {
                return null;
            }
        }
    }
}
