/*
 * Lists dialog outcomes; None is 0, so a result that was never set reads as None.
 */
namespace GalriVo.Base.UI
{
	public enum DialogResult
	{
		None,
		OK,
		Cancel,
		Abort,
		Retry,
		Ignore,
		Yes,
		No
	}
}
