/*
 * Classifies file kinds in a byte enum numbered upward from Unknown = 0, so Image is 2, and
 * inserting a member shifts every later value.
 */
namespace GalriVo.Core.Types
{
	public enum FileExtType : byte
	{
		Unknown = 0,
		Cad,
		Image,
		Video,
		Video180,
		Video360,
		PDF,
		WebPage,
		License,
		Substance,
		Material,
		Scene,
		Package,
		Audio,
		Animation,
		Document,
		GalriVoTouchPackage,
		Model,
		Music,
		Slide,
		Sound,
		Texture,
		VideoManual,
		VideoMaterial,
		VideoTutorial,
		File,
		Read,
		Reader,
		Binary,
		Data3D,
		FileRead,
		Assembly
	}
}
