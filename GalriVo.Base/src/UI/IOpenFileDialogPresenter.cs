namespace GalriVo.Base.UI
{
	/// <summary>
	/// Presenter that shows the open file dialog; carried in OpenFileDialogParameters.
	/// </summary>
	public interface IOpenFileDialogPresenter : IPresenter
	{
	}
}
