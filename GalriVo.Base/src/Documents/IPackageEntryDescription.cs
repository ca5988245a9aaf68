using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Documents {
	/// <summary>
	/// One entry in a package manifest. Version is meant to be read only when HaveVersion is true.
	/// </summary>
	public interface IPackageEntryDescription : IKnownObject, ICloneable, IWritable, IReadable {
		#region RelativePath

		/// <summary>
		/// Get or set the current RelativePath.
		/// </summary>
		string RelativePath { get; set; }

		#endregion

		#region HaveVersion

		/// <summary>
		/// Get or set the current HaveVersion.
		/// </summary>
		bool HaveVersion { get; set; }

		#endregion

		#region Version

		/// <summary>
		/// Get or set the current Version.
		/// </summary>
		SemVersion Version { get; set; }

		#endregion

	}
}
