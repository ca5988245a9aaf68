/*
 * Wraps one server-side file with the id of the connector it came from, so it can be shown,
 * compared and replayed as a macro. Path, name and equality come from the generic base class,
 * while this class adds the host-qualified description, extension handling and a cached thumbnail
 * wrapper. Both the description and macro creation look up services on the current application
 * context when they are called, and return plain results when those services are absent.
 */
using System;
using System.Diagnostics;
using GalriVo.Base.Macros;
using GalriVo.Base.Storages;

namespace GalriVo.Network {


	[DebuggerDisplay("{LocalizedPath}")]
	public sealed class NetworkStorageFile : NetworkStorageItem<IStorageFile>, IStorageFile {

		#region Public properties
		public override string PathDescription {
			get {
				String lPath = this.Path;

				// Without a storages service, or when the connector is not a network one, the bare
				// path is returned; for example, host "srv" and path "/a/b.txt" give
				// "srv@/a/b.txt".
				IStoragesService lStoragesService = Base.Context.ApplicationContext.Current.StoragesService;
				if (lStoragesService != null) { 
					NetworkStorageConnector lStorageConnector = lStoragesService.GetConnector(this.ConnectorId) as NetworkStorageConnector;
					if (lStorageConnector != null) { 
						lPath = lStorageConnector.Host + "@" + lPath; 
					}
				}

				return lPath;
			}
		}

		public override StorageItemType ItemType => StorageItemType.File;
		public String Ext => this.ServerStorageItem.Ext;


		private String readFileExt = null;
		public String ReadFileExt {
			get {
				// A null or empty override falls back to the server extension, so assigning an
				// empty string clears the override.
				if (!String.IsNullOrEmpty(this.readFileExt)) {
					return this.readFileExt;
				} else {
					return this.Ext;
				}
			}
			set { this.readFileExt = value; }
		}


		private IStorageFile thumbnail = null;
		public IStorageFile Thumbnail {
			get {
				// The wrapper is built once and cached; while the server has no thumbnail, null is
				// returned and the check repeats on the next call.
				if (this.thumbnail == null &&
					this.ServerStorageItem.Thumbnail != null) {
					this.thumbnail = new NetworkStorageFile(this.ConnectorId, this.ServerStorageItem.Thumbnail);
				}
				return this.thumbnail;
			}
		}
		#endregion


		#region Constructor
		public NetworkStorageFile(Guid inConnectorId, IStorageFile inStorageFile)
			: base(inConnectorId, inStorageFile) {
		}

		/// <summary>
		/// The file is rebuilt through the storages service from the connector and path stored in
		/// the action, so a current storages service is required here.
		/// </summary>
		public NetworkStorageFile(NetworkStorageFileMacroAction inNetworkStorageFileMacroAction)
			: base(inNetworkStorageFileMacroAction.ConnectorId, Base.Context.ApplicationContext.Current.StoragesService.GenerateStorageFile(inNetworkStorageFileMacroAction.FileConnectorId, inNetworkStorageFileMacroAction.FilePath)) {
		}
		#endregion


		#region Public functions
		public override bool Equals(object obj) {
			// A non-file argument becomes null, which the base comparison treats as not equal.
			return Equals(obj as NetworkStorageFile);
		}

		/// <summary>
		/// Combines the same connector id and path that equality compares, so equal files hash
		/// alike.
		/// </summary>
		public override int GetHashCode() {
			int lHashCode = this.ConnectorId.GetHashCode();
			if (this.Path != null) {
				lHashCode ^= this.Path.GetHashCode();
			}
			return lHashCode;
		}
		#endregion
		#region IStorageItem
		/// <summary>
		/// A macro action is produced only when the room's repository connection is a network
		/// connection using this file's connector; otherwise null is returned.
		/// </summary>
		public IMacroAction CreateMacroAction() {
			Base.Rooms.IRoomService lRoomService = Base.Context.ApplicationContext.Current.RoomService;
			if (lRoomService == null) {
				return null;
			}
			Repositories.NetworkRepositoryConnection lRepositoryConnection = lRoomService.RepositoryConnection as Repositories.NetworkRepositoryConnection;
			if (lRepositoryConnection == null) {
				return null;
			}
			if (lRepositoryConnection.ConnectorIdentifier != this.ConnectorId) {
				return null;
			}
			return new NetworkStorageFileMacroAction(this);
		}
		#endregion
	}// NetworkStorageFile
}// GalriVo.Network
