/*
 * Declares a displayer that is updated from an information provider and, separately, from a help
 * id.
 */
namespace GalriVo.Base.UI
{
	public interface IInformationsDisplayer
	{
		void UpdateDisplayer(IInformationsProvider inProvider);
		void UpdateHelpId(string inHelpId);
	}
}
