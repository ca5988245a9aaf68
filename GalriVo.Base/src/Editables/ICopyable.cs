/*
 * Produces a copy of an object, steered by copying information.
 */
namespace GalriVo.Base.Editables {
	public interface ICopyable {
		object Copy(CopyingInfos inInfos);
	}
}
