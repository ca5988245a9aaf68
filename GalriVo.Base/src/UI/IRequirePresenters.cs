/*
 * Declares setters for the same three presenters that IPresentersProvider hands out, so each one a
 * provider returns can be passed in here.
 */
using GalriVo.Base.UI.Views;

namespace GalriVo.Base.UI
{
	public interface IRequirePresenters
	{
		void SetViewPresenter(IViewPresenter inViewPresenter);
		void SetMessageBoxPresenter(IMessageBoxPresenter inMessageBoxPresenter);
		void SetOpenFileDialogPresenter(IOpenFileDialogPresenter inOpenFileDialogPresenter);
	}
}
