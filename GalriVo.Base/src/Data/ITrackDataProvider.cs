/*
 * Exposes the track data object held by an implementing type.
 */
namespace GalriVo.Base.Data {
	public interface ITrackDataProvider {
		ITrackData Data { get; }
	}
}
