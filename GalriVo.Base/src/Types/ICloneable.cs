/*
 * This is a type distinct from System.ICloneable, so a file importing both namespaces must qualify
 * the name.
 */
namespace GalriVo.Base.Types
{
	public interface ICloneable
	{
		object Clone();
	}
}
