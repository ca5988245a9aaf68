/*
 * Tells files from folders; File is 0, so it is the default value.
 */
namespace GalriVo.Base.Storages
{
	public enum StorageItemType : byte
	{
		File,
		Folder
	}
}
