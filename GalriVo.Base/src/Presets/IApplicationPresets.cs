using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System.Collections.Generic;

namespace GalriVo.Base.Presets
{
	/// <summary>
	/// ICloneable here resolves through the GalriVo.Base.Types import, not System.ICloneable.
	/// </summary>
	public interface IApplicationPresets : IKnownObject, ICloneable, IWritable, IReadable
	{
		/// <summary>
		/// Settable flag; its effect depends on the implementer.
		/// </summary>
		bool Reset { get; set; }

		/// <summary>
		/// Read-only state reported by the implementer.
		/// </summary>
		bool IsEmpty { get; }

		/// <summary>
		/// Holds concrete Preset items, while the getters and AddOrUpdate work with IPreset.
		/// </summary>
		List<Preset> Items { get; set; }

		/// <summary>
		/// Looks up a preset by its Identifier.
		/// </summary>
		IPreset Get(string inIdentifier);

		/// <summary>
		/// Typed lookup; TPreset must be a reference type that implements IPreset.
		/// </summary>
		TPreset Get<TPreset>(string inIdentifier) where TPreset : class, IPreset;

		/// <summary>
		/// A single call both adds and updates, so callers need not check first for an existing
		/// identifier.
		/// </summary>
		void AddOrUpdate(IPreset inPreset);
	}
}
