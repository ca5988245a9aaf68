namespace GalriVo.Base.UI
{
	/// <summary>
	/// Presenter that shows the open folder dialog; carried in OpenFolderDialogParameters.
	/// </summary>
	public interface IOpenFolderDialogPresenter : IPresenter
	{
	}
}
