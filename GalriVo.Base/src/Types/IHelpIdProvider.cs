/*
 * Declares a single string help identifier for an object.
 */
namespace GalriVo.Base.Types
{
	public interface IHelpIdProvider
	{
		string HelpId { get; }
	}
}
