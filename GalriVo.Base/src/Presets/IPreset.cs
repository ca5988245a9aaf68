using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;

namespace GalriVo.Base.Presets
{
	/// <summary>
	/// Defines a preset.
	/// </summary>
	public interface IPreset : IKnownObject, Types.ICloneable, IWritable, IReadable
	{
		/// <summary>
		/// Read-only key used by Get and AddOrUpdate to find a preset.
		/// </summary>
		string Identifier { get; }

		/// <summary>
		/// Gets the type of the value.
		/// </summary>
		Type GetValueType();
	}
}
