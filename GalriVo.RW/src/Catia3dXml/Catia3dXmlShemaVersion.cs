/*
 * Enumerates two 3DXML schema versions: v43 and V3.
 */
namespace GalriVo.RW.Catia3dXml
{
	public enum Catia3dXmlShemaVersion
	{
		v43,
		V3
	}
}
