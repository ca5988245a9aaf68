using GalriVo.Base.Types;

namespace GalriVo.Base.Data {
	/// <summary>
	/// Measure value that holds a temperature. It is cloneable, so each copy can be changed on its
	/// own.
	/// </summary>
	public interface ITemperatureMeasureValue : IMeasureValue, ICloneable {
		#region Temperature

		/// <summary>
		/// Get or set the current Temperature
		/// </summary>
		double Temperature { get; set; }

		#endregion

	}
}
