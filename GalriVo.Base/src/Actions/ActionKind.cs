/*
 * Numeric codes for the kind of change an action reports.
 */
namespace GalriVo.Base.Actions
{
	public enum ActionKind : int
	{
		None = 0,
		Modification = 1,
		Add = 2,
		Delete = 3,
		Shift = 4,
		Reverse = 5,
		Replacement = 6,
	}
}
