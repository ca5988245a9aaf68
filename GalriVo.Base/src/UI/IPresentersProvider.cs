/*
 * Declares getters for the view, message box and open file dialog presenters; IRequirePresenters
 * is the matching setter interface.
 */
using GalriVo.Base.UI.Views;

namespace GalriVo.Base.UI
{
	public interface IPresentersProvider
	{
		IViewPresenter GetViewPresenter();
		IMessageBoxPresenter GetMessageBoxPresenter();
		IOpenFileDialogPresenter GetOpenFileDialogPresenter();
	}
}
