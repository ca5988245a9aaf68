/*
 * Declares a splash screen that is shown, fed messages with optional progress percentages, then
 * told that loading is complete.
 */
namespace GalriVo.Base.UI
{
	public interface ISplashScreen
	{
		void Show();
		void AddMessage(string inMessage);
		void AddMessage(string inMessage, int inProgressPercentage);
		void LoadComplete();
	}
}
