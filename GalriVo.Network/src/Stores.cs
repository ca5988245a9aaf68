/*
 * Registers this module's command, serializable types and repositories on the current application
 * context. Add runs the three steps in order, and each step can also be called alone. All of them
 * require ApplicationContext.Current to be set.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Repositories;
using GalriVo.Network.Ftp;
using GalriVo.Network.Repositories;

namespace GalriVo.Network {

	public static class Stores {
		#region Public functions
		public static void Add() {
			AddCommands();
			AddKnownObjects();
			AddRepositories();
		}

		public static void AddCommands() {
			ApplicationContext lApplicationContext = ApplicationContext.Current;
			lApplicationContext.AddCommand<AddNetworkStorageConnectorConfigurationFromUriCommand>();
		}

		/// <summary>
		/// Adds the connector configurations, file macro action and repository connections as known
		/// object types of the context.
		/// </summary>
		public static void AddKnownObjects() {
			ApplicationContext lApplicationContext = ApplicationContext.Current;
			lApplicationContext.AddKnownObject<FtpStorageConnectorConfiguration>();
			lApplicationContext.AddKnownObject<NetworkStorageConnectorConfiguration>();
			lApplicationContext.AddKnownObject<NetworkStorageFileMacroAction>();
			lApplicationContext.AddKnownObject<FtpRepositoryConnection>();
			lApplicationContext.AddKnownObject<NetworkRepositoryConnection>();
		}

		public static void AddRepositories() {
			// The repository and client types are added to the type list before instances are
			// created.
			ApplicationContext.Current.AllTypes.Add(typeof(FtpRepository));
			ApplicationContext.Current.AllTypes.Add(typeof(FtpRepositoryClient));
			ApplicationContext.Current.AllTypes.Add(typeof(NetworkRepository));
			ApplicationContext.Current.AllTypes.Add(typeof(NetworkRepositoryClient));

			// Each call creates and adds new repository instances.
			IRepository lFtpRepository = new FtpRepository();
			ApplicationContext.Current.AddRepository(lFtpRepository);

			IRepository lNetworkRepository = new NetworkRepository();
			ApplicationContext.Current.AddRepository(lNetworkRepository);
		}
		#endregion
	}// Stores
}// GalriVo.Network
