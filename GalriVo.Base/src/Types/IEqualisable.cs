/*
 * Declares Equalise, which compares against any object and returns a bool.
 */
namespace GalriVo.Base.Types
{
	public interface IEqualisable
	{
		bool Equalise(object inOther);
	}
}
