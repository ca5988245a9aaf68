namespace GalriVo.Base.UI
{
	/// <summary>
	/// Presenter that shows message boxes; found through ApplicationContext.TryGetPresenter and
	/// carried in MsgBoxParameters.
	/// </summary>
	public interface IMessageBoxPresenter : IPresenter
	{
	}
}
