/*
 * Exposes the software data object held by an implementing type.
 */
namespace GalriVo.Base.Data {
	public interface ISoftwareDataProvider {
		ISoftwareData Data { get; }
	}
}
