using System.Collections.Generic;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Core.RW;

namespace GalriVo.Base.Documents {
	/// <summary>
	/// Package manifest. It holds the package version and a list of concrete
	/// PackageEntryDescription entries.
	/// </summary>
	public interface IPackageManifest : IKnownObject, ICloneable, IWritable, IReadable, IFile {
		#region Version

		/// <summary>
		/// Get or set the current Version.
		/// </summary>
		SemVersion Version { get; set; }

		#endregion

		#region Entries

		/// <summary>
		/// Get or set the current Entries.
		/// </summary>
		List<PackageEntryDescription> Entries { get; set; }

		#endregion

	}
}
