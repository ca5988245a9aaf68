/*
 * Declares an object that reports how it is displayed through a PresenterDisplay value.
 */
namespace GalriVo.Base.UI
{
	public interface IPresenter
	{
		PresenterDisplay Display { get; }
	}
}
