/*
 * Generic base that pairs a connector id with the server's storage item and exposes that item's
 * path and name. Equality and hashing both rest on connector id and path, with the item type also
 * checked in equality. The display helpers chain to path and name, so overriding one changes the
 * others that call it.
 */
using System;
using GalriVo.Base.Storages;

namespace GalriVo.Network {


	public abstract class NetworkStorageItem<TStorageItem> : IStorageItem where TStorageItem : IStorageItem {
		#region Fields
		public readonly Guid ConnectorId;
		/// <summary>
		/// May be null, in which case Path and Name give empty strings.
		/// </summary>
		public readonly TStorageItem ServerStorageItem;
		#endregion
		#region Public properties
		public abstract StorageItemType ItemType { get; }


		/// <summary>
		/// Explicit implementation that returns the public field.
		/// </summary>
		Guid IStorageConnectorIdProvider.ConnectorId => this.ConnectorId;

		public String Path {
			get {
				if (this.ServerStorageItem == null) {
					return String.Empty;
				}

				return this.ServerStorageItem.Path;
			}
		}
		public virtual String LocalizedPath => this.Path;
		public virtual String PathDescription => this.Path;

		public String Name {
			get {
				if (this.ServerStorageItem == null) {
					return String.Empty;
				}

				return this.ServerStorageItem.Name;
			}
		}
		public virtual String LocalizedName => this.Name;
		#endregion


		#region Constructor
		protected NetworkStorageItem(Guid inConnectorId, TStorageItem inStorageItem) {
			this.ConnectorId = inConnectorId;
			this.ServerStorageItem = inStorageItem;
		}
		#endregion


		#region Public functions
		public override Boolean Equals(object obj) {
			// Another item type or a null argument becomes null and compares unequal.
			return Equals(obj as NetworkStorageItem<TStorageItem>);
		}

		public override int GetHashCode() {
			int lHashCode = this.ConnectorId.GetHashCode();
			// Guards against a server item whose own path is null; then only the connector id is
			// hashed.
			if (this.Path != null) {
				lHashCode ^= this.Path.GetHashCode();
			}
			return lHashCode;
		}
		#endregion
		#region Protected functions
		protected Boolean Equals(NetworkStorageItem<TStorageItem> other) {
			if (other == null) {
				return false;
			}
			if (this.ItemType != other.ItemType) {
				return false;
			}
			if (this.ConnectorId != other.ConnectorId) {
				return false;
			}
			// String.Equals is ordinal and case-sensitive, so paths differing only in case are
			// different items.
			if (!String.Equals(this.Path, other.Path)) {
				return false;
			}
			return true;
		}
		#endregion


		#region Virtual public functions
		public virtual String GetTitle() {
			return this.Name;
		}
		public virtual String GetDescription() {
			return this.Path;
		}
		/// <summary>
		/// Defaults to the description, which is the path unless a subclass overrides it.
		/// </summary>
		public virtual String GetTreeText() {
			return this.GetDescription();
		}
		#endregion
	}// NetworkStorageItem
}// GalriVo.Network
