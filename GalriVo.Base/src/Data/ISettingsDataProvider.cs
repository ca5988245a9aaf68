/*
 * Exposes the settings data object held by an implementing type.
 */
namespace GalriVo.Base.Data {
	public interface ISettingsDataProvider {
		ISettingsData Data { get; }
	}
}
