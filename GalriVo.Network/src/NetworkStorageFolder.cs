/*
 * Wraps one server-side folder with its connector id and answers root and parent queries. A folder
 * counts as root when flagged, when it has no server item, or when the server item has no parent.
 * Parents are new wrappers built on each call and are never flagged as root.
 */
using System;
using System.Diagnostics;
using GalriVo.Base.Storages;

namespace GalriVo.Network {


	[DebuggerDisplay("{LocalizedPath}")]
	public sealed class NetworkStorageFolder : NetworkStorageItem<IStorageFolder>, IStorageFolder, IEquatable<IStorageFolder> {
		#region Fields
		private readonly Boolean isRoot;
		#endregion
		#region Public properties
		public override StorageItemType ItemType => StorageItemType.Folder;


		/// <summary>
		/// May be true while ParentFolder also returns null.
		/// </summary>
		public Boolean IsRoot {
			get {
				return this.isRoot ||
					this.ServerStorageItem == null ||
					this.ServerStorageItem.ParentFolder == null;
			}
		}

		public IStorageFolder ParentFolder {
			get {
				if (this.isRoot) {
					return null;
				}
				if (this.ServerStorageItem == null) {
					return null;
				}
				if (this.ServerStorageItem.ParentFolder == null) {
					return null;
				}
				// The root flag is not passed on, so the parent's root status depends only on its
				// own server item.
				return new NetworkStorageFolder(this.ConnectorId, this.ServerStorageItem.ParentFolder);
			}
		}
		#endregion


		#region Constructor
		public NetworkStorageFolder(Guid inConnectorId, IStorageFolder inStorageFolder) : base(inConnectorId, inStorageFolder) {
			this.isRoot = false;
		}

		public NetworkStorageFolder(Guid inConnectorId, IStorageFolder inStorageFolder, Boolean inIsRoot) : base(inConnectorId, inStorageFolder) {
			this.isRoot = inIsRoot;
		}
		#endregion


		#region Public functions
		/// <summary>
		/// Any folder that is not a network folder compares unequal.
		/// </summary>
		public Boolean Equals(IStorageFolder other) {
			return Equals(other as NetworkStorageFolder);
		}

		public override int GetHashCode() {
			int lHashCode = this.ConnectorId.GetHashCode();
			if (this.Path != null) {
				lHashCode ^= this.Path.GetHashCode();
			}
			return lHashCode;
		}

		public Boolean Equals(NetworkStorageFolder other) {
			if (other == null) {
				return false;
			}
			// Uses the base comparison of item type, connector id and path, so the root flag does
			// not affect equality.
			return base.Equals(other);
		}
		#endregion
	}// NetworkStorageFolder
}// GalriVo.Network
