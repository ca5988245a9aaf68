using GalriVo.Base.Types;

namespace GalriVo.Base.Data {
	/// <summary>
	/// Measure value whose kind is not known, so its content is kept as raw text.
	/// </summary>
	public interface IUnknownMeasureValue : IMeasureValue, ICloneable {
		#region Value

		/// <summary>
		/// Get or set the current Value
		/// </summary>
		string Value { get; set; }

		#endregion

	}
}
