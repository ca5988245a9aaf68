/*
 * Maps the storage-connector operations onto a remote server reached through gRPC-Web. Most
 * methods turn arguments into a request for a ConnectedStorage client and map the reply back into
 * NetworkStorageFolder, NetworkStorageFile or arrays. Each remote call opens its own channel
 * through CreateClient from the host, port and useHttps fields and disposes it in a finally block,
 * except WriteFile, whose returned stream takes the channel. A folder with IsRoot set and no
 * ServerStorageItem stands for a virtual root, listed by asking for the server's storages. RPC
 * errors become null, zero, false or FileProperties.Empty, and connectorIdentifier, which
 * TryToConnect may replace, is stamped on every item built.
 */
using GalriVo.Base;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Maths;
using GalriVo.Base.RW;
using GalriVo.Base.Storages;
using GalriVo.Base.Types;
using GalriVo.Core;
using GalriVo.Core.Logs;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Core.Types;
using GalriVo.Core.UI;
using GalriVo.Network;
using GalriVo.Network.Properties;
using Grpc.Net.Client;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf;
using Grpc.Net.Client.Web;

namespace GalriVo.Network
{
    /// <summary>
    /// Keeps no connection open between calls: its only state is the four fields below, read fresh
    /// by every method. Changing host, port or useHttps therefore affects the next request at once,
    /// and no method depends on another having run first, except that OpenFile relies on ReadFile
    /// to set the file's ReadFileExt.
    /// </summary>
    public sealed class NetworkStorageConnector : IStorageConnector
    {
        #region Constantes

        /// <summary>
        /// Scheme texts used both by the Scheme property, which IsUriValid compares against, and by
        /// CreateChannel when it composes the channel address. useHttps picks between the two.
        /// </summary>
        private const string HttpScheme = "http";
        private const string HttpsScheme = "https";

        #endregion Constantes
        #region Variables MiembroOutFile

        /// <summary>
        /// Identifier stamped on every NetworkStorageFile and NetworkStorageFolder this connector
        /// creates. SetConfiguration copies it from the configuration, and TryToConnect may replace
        /// it with a non-empty Guid sent by the server. The constructors leave it as Guid.Empty.
        /// GenerateStorage passes it on through Id.
        /// </summary>
        private Guid connectorIdentifier;
        /// <summary>
        /// Host name or address text. CreateChannel resolves it again on each call, so a new value
        /// takes effect for the next request. "localhost" maps straight to the loopback address,
        /// and IPv4 or IPv6 literals are parsed without DNS.
        /// </summary>
        private string host;
        private int port;
        /// <summary>
        /// Selects https when true. Only the three-argument constructor can set it, and
        /// SetConfiguration and the default constructor leave it false. With false, CreateChannel
        /// also turns on unencrypted HTTP/2 support and addresses the server by its resolved IP.
        /// </summary>
        private bool useHttps;

        #endregion Variables MiembroOutFile

        #region Propiedades

        /// <summary>
        /// Obtiene el identificador del conector.
        /// </summary>
        public Guid Id => connectorIdentifier;

        /// <summary>
        /// Obtiene la dirección del host.
        /// </summary>
        public string Host => host;

        /// <summary>
        /// Obtiene el puerto.
        /// </summary>
        public int Port => port;

        /// <summary>
        /// Obtiene si tiene configuración y por tanto si se puede conectar.
        /// </summary>
        public bool HasConfiguration => true;

        /// <summary>
        /// Obtiene el esquema http o https.
        /// </summary>
        public string Scheme => useHttps ? HttpsScheme : HttpScheme;

        #endregion Propiedades

        /// <summary>
        /// Devuelve si la ruta de la uri es válida en este conector.
        /// </summary>
        /// <param name="inUri">Uri a evaluar.</param>
        /// <returns>True cuando la uri pertenece a este conector.</returns>
        public bool IsUriValid(Uri inUri)
        {
            if (!string.Equals(inUri.Scheme, Scheme, StringComparison.OrdinalIgnoreCase))
                return false;
            if (!string.Equals(inUri.Host, host, StringComparison.OrdinalIgnoreCase))
                return false;
            if (inUri.Port != port)
                return false;
            return true;
        }

        /// <summary>
        /// Intenta extraer la ruta de la máquina remota apuntada por una determinada URI.
        /// </summary>
        /// <param name="inUri">Uri a evaluar.</param>
        /// <param name="outPath">Ruta de la máquina remota apuntada por la URI.</param>
        /// <returns>True cuando el método se ejecuta corréctamente.</returns>
        public bool TryGetPathFromUri(Uri inUri, out string outPath)
        {
            // GetFilePath is an extension method from the referenced namespaces. Whatever it
            // yields is returned, and the method reports true without checking the URI against
            // this connector's scheme, host or port as IsUriValid does.
            outPath = inUri.GetFilePath();
            return true;
        }

        /// <summary>
        /// Obtiene la configuración por defecto.
        /// </summary>
        /// <returns>Configuración por defecto del conector.</returns>
        public IStorageConnectorConfiguration GetDefaultConfiguration()
        {
            // Returns a fresh configuration object on each call. SetConfiguration accepts only
            // this concrete type, so a configuration produced by another kind of connector is
            // rejected there.
            return new NetworkStorageConnectorConfiguration();
        }

        /// <summary>
        /// Permite configurar el conector.
        /// </summary>
        /// <param name="inConfiguration">Configuración.</param>
        /// <returns>True cuando el método se ejecuta corréctamente.</returns>
        public bool SetConfiguration(IStorageConnectorConfiguration inConfiguration)
        {
            // The pattern match fails for null and for any other configuration type, and false is
            // returned before any field changes. On success the identifier, host and port are
            // copied and useHttps is reset to false. A connector built with https through the
            // three-argument constructor therefore uses plain http after this call.
            if (!(inConfiguration is NetworkStorageConnectorConfiguration connectorConfiguration))
                return false;
            connectorIdentifier = connectorConfiguration.ConnectorIdentifier;
            host = connectorConfiguration.Host;
            port = connectorConfiguration.Port;
            useHttps = false;
            return true;
        }

        /// <summary>
        /// Intenta iniciar una conexión con la configuración establecida.
        /// </summary>
        /// <param name="inCancellationToken">CancellationToken.</param>
        /// <returns>True cuando se establece la conexión corréctamente.</returns>
        public bool TryToConnect(CancellationToken inCancellationToken)
        {
            // Declared outside the try so the finally block can dispose a channel even when
            // GetVersions throws. It stays null when CreateClient itself fails, for example when
            // ResolveAddress cannot resolve the host, and the null-conditional Dispose then does
            // nothing.
            GrpcChannel channel = null;
            try
            {
                ConnectedStorage.ConnectedStorageClient client = CreateClient(out channel);
                // Blocking unary call that honours inCancellationToken. A cancellation ends in the
                // catch below and gives false like any transport or RPC error, so a false result
                // does not tell the caller why the attempt failed.
                var response = client.GetVersions(new GetVersionsRequest(), cancellationToken: inCancellationToken);

                // The server id field must be non-empty, or the attempt counts as failed.
                if (String.IsNullOrEmpty(response.TelmeTroId))
                    return false;
                // The id replaces connectorIdentifier only when it parses as a Guid other than
                // Guid.Empty. Text that is non-empty but not a Guid passes the check above yet
                // leaves the identifier unchanged.
                if (Guid.TryParse(response.TelmeTroId, out Guid serverId)
                    && serverId != Guid.Empty)
                {
                    // This replacement happens before the FileVersion check. A call that then
                    // returns false because FileVersion is empty still leaves the new Id in place,
                    // and every item created afterwards carries it.
                    connectorIdentifier = serverId;
                }

                if (String.IsNullOrEmpty(response.FileVersion))
                    return false;
            }
            catch (Exception)
            {
                // Every failure, whether DNS, transport, RPC status or cancellation, yields false
                // without any logging, unlike the listing and reading methods below, which log
                // non-RPC exceptions.
                return false;
            }
            finally
            {
                channel?.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Genera un <see cref="IStorage"/> a partir de la configuración indicada o del
        /// la <see cref="IStorageConnectorConfiguration"/> que tiene actualmente asociada.
        /// </summary>
        /// <param name="inConfiguration">Configuración con la que instanciar el <see cref="IStorage"/>.</param>
        /// <returns><see cref="IStorage"/> inicializado.</returns>
        public IStorage GenerateStorage(IStorageConfiguration inConfiguration)
        {
            // Passes this.Id. Storages generated after a successful TryToConnect therefore carry
            // the server's identifier rather than the configured one, and storages generated
            // earlier keep whatever value was current then.
            return new NetworkStorage(this.Id, inConfiguration);
        }

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        public NetworkStorageConnector()
        {
            // Defaults used until SetConfiguration or the other constructor supplies real values:
            // plain http to this host on port 5050. connectorIdentifier stays Guid.Empty until
            // configured or set by TryToConnect.
            host = "files.server.example";
            port = 5050;
            useHttps = false;
        }

        /// <summary>
        /// Sets the endpoint directly without a configuration object. The identifier remains
        /// Guid.Empty until TryToConnect receives one. This is the only path that can set useHttps
        /// to true, and a later SetConfiguration call clears it again.
        /// </summary>
        public NetworkStorageConnector(string inHost, int inPort, bool inUseHttps)
        {
            host = inHost;
            port = inPort;
            useHttps = inUseHttps;
        }

        public bool TryFindStorageFile(string inPath, out IStorageFile outStorageFile)
        {
            // Set before the try so every exit, including both catch branches, leaves a defined
            // value: null unless the server returned a file.
            outStorageFile = null;
            GrpcChannel channel = null;
            try
            {
                ConnectedStorage.ConnectedStorageClient client = CreateClient(out channel);

                // No cancellation token or deadline is passed, so this blocks until the server
                // answers or the transport fails.
                var response = client.TryFindStorageFile(new TryFindStorageFileRequest() { Path = inPath });

                if (response != null && response.File != null)
                {
                    // The returned file message is wrapped with the current connectorIdentifier,
                    // the same way the listing methods build their files.
                    outStorageFile = new NetworkStorageFile(connectorIdentifier, response.File);
                }
                // True only when the reply carried a File message. An empty reply is a normal
                // not-found result and is not logged.
                return outStorageFile != null;

            }
            catch (Grpc.Core.RpcException ex)
            {
                // RPC failures are logged only when the status is Unknown and the detail is
                // exactly "License", compared case-sensitively. Every other RPC status returns the
                // failure value silently, while non-RPC exceptions are logged with their full text
                // below. The same two-level handling repeats in the remote methods that follow.
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetAvailableFileExts", "No valid license on GalriVo'Server", LogType.Error);
                }
                return false;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetAvailableFileExts", ex.ToString(), LogType.Error);
                return false;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        public IStorageFile GenerateStorageFile(string inPath)
        {
            return null;
        }

        /// <summary>
        /// Crea un nuevo elemento de tipo <see cref="IStorageFile"/> con los parámetros especificados.
        /// </summary>
        /// <param name="inFolder">Almacenamiento.</param>
        /// <param name="inFileName">Nombre del fichero.</param>
        /// <param name="inExt">Extensión del fichero.</param>
        /// <returns><see cref="IStorageFile"/> creado.</returns>
        public IStorageFile NewStorageFile(IStorageFolder inFolder, string inFileName, string inExt)
        {
            // Runs locally through the application's IStoragesService, not over gRPC. The
            // server-side folder wrapped by the NetworkStorageFolder is handed to the service, and
            // the file it returns is wrapped again with this connector's identifier. A non-network
            // folder, a missing service or a null result each give null.
            if (!(inFolder is NetworkStorageFolder inNetworkFolder))
                return null;
            IStoragesService storagesService = ApplicationContext.Current.StoragesService;
            if (storagesService == null)
                return null;
            IStorageFile storageFile = storagesService.NewStorageFile(inNetworkFolder.ServerStorageItem, inFileName, inExt);
            if (storageFile == null)
                return null;
            return new NetworkStorageFile(connectorIdentifier, storageFile);
        }

        /// <summary>
        /// Obtiene la carpeta que contiene el fichero.
        /// </summary>
        /// <param name="inFile">Fichero a evaluar.</param>
        /// <returns>Carpeta que contiene el fichero.</returns>
        public IStorageFolder GetFolder(IStorageFile inFile)
        {
            // Uses the same local pattern as NewStorageFile. The parent is resolved by
            // IStoragesService from the wrapped ServerStorageItem and rewrapped as a
            // NetworkStorageFolder carrying connectorIdentifier. Nothing is sent to the server.
            if (!(inFile is NetworkStorageFile inNetworkFile))
                return null;
            IStoragesService storagesService = ApplicationContext.Current.StoragesService;
            if (storagesService == null)
                return null;
            IStorageFolder storageFolder = storagesService.GetFolder(inNetworkFile.ServerStorageItem);
            if (storageFolder == null)
                return null;
            return new NetworkStorageFolder(connectorIdentifier, storageFolder);
        }

        /// <summary>
        /// Obtiene la uri del fichero.
        /// </summary>
        /// <param name="inStorageFile">Fichero a evaluar.</param>
        /// <returns>Uri del fichero.</returns>
        public Uri GetUri(IStorageFile inStorageFile)
        {
            if (!(inStorageFile is NetworkStorageFile inNetworkFile))
                return null;

            IStoragesService storagesService = ApplicationContext.Current.StoragesService;
            if (storagesService == null)
                return null;

            // The service produces the server item's own URI, and its full AbsoluteUri text,
            // scheme included, becomes the path part of the new URI.
            Uri uri = storagesService.GetUri(inNetworkFile.ServerStorageItem);

            // The scheme, host and port come from this connector, so IsUriValid's three checks
            // match the result. Scheme follows useHttps, so the URI switches to https only on
            // connectors built with https.
            UriBuilder uriBuilder = new UriBuilder(Scheme, host, port, uri.AbsoluteUri);

            return uriBuilder.Uri;
        }

        /// <summary>
        /// Obtiene los tipos de extensiones que soporta la aplicación.
        /// </summary>
        /// <param name="inFileExtTypesToSkip">Tipos de extensiones que NO se desea obtener.</param>
        /// <param name="inFileExtTypesToKeep">Tipos de extensiones que se quieren obtener. null para obtener todos menos el indicado.</param>
        /// <returns>Vector de extensiones, dónde el índice del vector coincide con el valor de <see cref="FileExtType"/>.</returns>
        public string[] GetAvailableFileExts(FileExtType[] inFileExtTypesToSkip, FileExtType[] inFileExtTypesToKeep)
        {
            // Both filter arrays are copied into the request's repeated fields. A null array adds
            // nothing, and the server then receives an empty list for that filter.
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);
                var request = new GetAvailableFileExtsRequest();
                ToRequest(inFileExtTypesToSkip, request.FileExtTypesToSkip);
                ToRequest(inFileExtTypesToKeep, request.FileExtTypesToKeep);
                var response = client.GetAvailableFileExts(request);

                // The string list is copied in reply order by FromReply, so the position of each
                // extension is kept as the server sent it. An empty list gives an empty array, and
                // any failure gives null.
                return FromReply(response.Extensions);
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetAvailableFileExts", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetAvailableFileExts", ex.ToString(), LogType.Error);
                return null;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Obtiene los tipos de extensiones que se soportan en la aplicación de forma asíncrona.
        /// </summary>
        /// <param name="inFileExtTypesToSkip">Tipos de extensiones que NO se desea obtener.</param>
        /// <param name="inFileExtTypesToKeep">Tipos de extensiones que se quieren obtener. null para obtener todos menos el indicado.</param>
        /// <returns>Vector de extensiones, dónde el índice del vector coincide con el valor de <see cref="FileExtType"/>.</returns>
        public async Task<string[]> GetAvailableFileExtsAsync(FileExtType[] inFileExtTypesToSkip, FileExtType[] inFileExtTypesToKeep)
        {
            // Builds the same request as GetAvailableFileExts and only awaits the call. No
            // cancellation token is accepted, so the call runs until the server replies or the
            // transport fails.
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);
                var request = new GetAvailableFileExtsRequest();
                ToRequest(inFileExtTypesToSkip, request.FileExtTypesToSkip);
                ToRequest(inFileExtTypesToKeep, request.FileExtTypesToKeep);
                var response = await client.GetAvailableFileExtsAsync(request);

                return FromReply(response.Extensions);
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetAvailableFileExtsAsync", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetAvailableFileExtsAsync", ex.ToString(), LogType.Error);
                return null;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Obtiene el número de elementos que contiene la carpeta indicada.
        /// </summary>
        /// <param name="inFolder">Carpeta a evaluar.</param>
        /// <param name="inRecursively">True para que la búsqueda sea recursiva.</param>
        /// <param name="inExtensions">Extensiones que se desean obtener.</param>
        /// <returns>Número de elementos que contiene la carpeta indicada.</returns>
        public int GetItemsNumber(IStorageFolder inFolder, bool inRecursively, params string[] inExtensions)
        {
            // A folder from another connector type returns 0 without any channel being opened.
            if (!(inFolder is NetworkStorageFolder inNetworkFolder))
                return 0;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);
                // The virtual root is counted by fetching the storage list, so inRecursively and
                // inExtensions are ignored there. For example, three storages give 3 however many
                // files they hold. Any other folder is counted on the server with the recursion
                // flag and the extension filter.
                if (inNetworkFolder.IsRoot && inNetworkFolder.ServerStorageItem == null )
                {
                    var response = client.GetStorages(new GetStoragesRequest());
                    if (response.Storages == null)
                        return 0;
                    return response.Storages.Count;
                }
                else
                {
                    var request = new GetItemsNumberRequest();
                    // ToRequest returns null when the wrapped server folder is missing or its Path
                    // is empty, and the request then carries no folder. The count returned is
                    // whatever the server computes for that request.
                    request.Folder = ToRequest(inNetworkFolder);
                    request.Recursively = inRecursively;
                    ToRequest(inExtensions, request.Extensions);
                    var response = client.GetItemsNumber(request);
                    return response.Number;
                }
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetItemsNumber", "No valid license on GalriVo'Server", LogType.Error);
                }
                return 0;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetItemsNumber", ex.ToString(), LogType.Error);
                return 0;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Obtiene el número de elementos que contiene la carpeta indicada de forma asíncrona.
        /// </summary>
        /// <param name="inFolder">Carpeta a evaluar.</param>
        /// <param name="inRecursively">True para que la búsqueda sea recursiva.</param>
        /// <param name="inCancellationToken">CancellationToken.</param>
        /// <param name="inExtensions">Extensiones que se desean obtener.</param>
        /// <returns>Número de elementos que contiene la carpeta indicada.</returns>
        public async Task<int> GetItemsNumberAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, params string[] inExtensions)
        {
            // Same branching as GetItemsNumber. The token reaches the RPC in both branches, and a
            // cancellation ends in one of the catch blocks and returns 0, the same value as an
            // empty folder.
            if (!(inFolder is NetworkStorageFolder inNetworkFolder))
                return 0;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);

                if (inNetworkFolder.IsRoot && inNetworkFolder.ServerStorageItem == null)
                {
                    var response = await client.GetStoragesAsync(new GetStoragesRequest(), cancellationToken: inCancellationToken);
                    if (response.Storages == null)
                        return 0;
                    return response.Storages.Count;
                }
                else
                {
                    var request = new GetItemsNumberRequest();
                    request.Folder = ToRequest(inNetworkFolder);
                    request.Recursively = inRecursively;
                    ToRequest(inExtensions, request.Extensions);
                    var response = await client.GetItemsNumberAsync(request, cancellationToken: inCancellationToken);
                    return response.Number;
                }
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetItemsNumberAsync", "No valid license on GalriVo'Server", LogType.Error);
                }
                return 0;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetItemsNumberAsync", ex.ToString(), LogType.Error);
                return 0;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Obtiene los elementos que contiene la carpeta indicada.
        /// </summary>
        /// <param name="inFolder">Carpeta a evaluar.</param>
        /// <param name="inRecursively">True para que la búsqueda sea recursiva.</param>
        /// <returns>Elementos que contiene la carpeta.</returns>
        public IStorageItem[] GetItems(IStorageFolder inFolder, bool inRecursively)
        {
            // A non-network folder gives null rather than an empty array, the same value as a
            // remote failure.
            if (!(inFolder is NetworkStorageFolder inNetworkFolder))
                return null;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);
                // At the virtual root the storages come back as root NetworkStorageFolders, so the
                // returned IStorageItem array holds folders only and recursion is not applied.
                if (inNetworkFolder.IsRoot && inNetworkFolder.ServerStorageItem == null)
                {
                    var response = client.GetStorages(new GetStoragesRequest());
                    return FromReply(response.Storages);
                }
                else
                {
                    // Below the root each reply item is mapped by its oneof case. inRecursively is
                    // only forwarded, and any walk of the tree is done by the server.
                    var response = client.GetItems(new GetItemsRequest() { Folder = ToRequest(inNetworkFolder), Recursively = inRecursively });
                    return FromReply(response.Items);
                }
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetItems", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetItems", ex.ToString(), LogType.Error);
                return null;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Obtiene los elementos que contiene la carpeta indicada en forma asíncrona.
        /// </summary>
        /// <param name="inFolder">Carpeta a evaluar.</param>
        /// <param name="inRecursively">True para que la búsqueda sea recursiva.</param>
        /// <param name="inCancellationToken">CancellationToken.</param>
        /// <returns>Elementos que contiene la carpeta.</returns>
        public async Task<IStorageItem[]> GetItemsAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken)
        {
            if (!(inFolder is NetworkStorageFolder inNetworkFolder))
                return null;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);
                // Same branches as GetItems, with the token passed to whichever RPC runs.
                if (inNetworkFolder.IsRoot && inNetworkFolder.ServerStorageItem == null)
                {
                    var response = await client.GetStoragesAsync(new GetStoragesRequest(), cancellationToken: inCancellationToken);
                    return FromReply(response.Storages);
                }
                else
                {
                    var response = await client.GetItemsAsync(new GetItemsRequest() { Folder = ToRequest(inNetworkFolder), Recursively = inRecursively }, cancellationToken: inCancellationToken);
                    return FromReply(response.Items);
                }
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetItemsAsync", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetItemsAsync", ex.ToString(), LogType.Error);
                return null;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Obtiene los elementos que contiene la carpeta indicada.
        /// </summary>
        /// <param name="inFolder">Carpeta a evaluar.</param>
        /// <param name="inRecursively">True para que la búsqueda sea recursiva.</param>
        /// <param name="inSkipRecords">Número de registros a saltar. No aplica a los ficheros de caché.</param>
        /// <param name="inTakeRecords">Número de registros máximos a obtener. No aplica a los ficheros de caché.</param>
        /// <param name="inOrderMethod">Orden. No aplica a los ficheros de caché.</param>
        /// <param name="inOrderBy">Ordenación. No aplica a los ficheros de caché.</param>
        /// <param name="inExtensions">Extensiones que se desean obtener.</param>
        /// <returns>Elementos que contiene la carpeta.</returns>
        public IStorageItem[] GetItems(IStorageFolder inFolder, bool inRecursively,
            int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod, StorageItemOrderBy inOrderBy, params string[] inExtensions)
        {
            if (!(inFolder is NetworkStorageFolder inNetworkFolder))
                return null;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);

                // At the root, the paging, ordering and extension arguments are ignored and the
                // full storage list is returned.
                if (inNetworkFolder.IsRoot && inNetworkFolder.ServerStorageItem == null)
                {
                    var response = client.GetStorages(new GetStoragesRequest());
                    return FromReply(response.Storages);
                }
                else
                {
                    var request = new GetItemsCustomRequest();
                    request.Folder = ToRequest(inNetworkFolder);
                    request.Recursively = inRecursively;
                    request.SkipRecords = inSkipRecords;
                    request.TakeRecords = inTakeRecords;
                    // The order enums are converted by numeric value, so StorageItemOrderMethod
                    // and StorageItemOrderBy must keep the same numbers as GrpcOrderMethod and
                    // GrpcOrderBy. A value with no gRPC counterpart is still sent as its raw
                    // number.
                    request.OrderMethod = (GetItemsCustomRequest.Types.GrpcOrderMethod)inOrderMethod;
                    request.OrderBy = (GetItemsCustomRequest.Types.GrpcOrderBy)inOrderBy;
                    ToRequest(inExtensions, request.Extensions);
                    var response = client.GetItemsCustom(request);
                    // The custom reply nests its own item type, handled by the matching FromReply
                    // overload with the same oneof mapping.
                    return FromReply(response.Items);
                }
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetItems", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetItems", ex.ToString(), LogType.Error);
                return null;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Obtiene los elementos que contiene la carpeta indicada en forma asíncrona.
        /// </summary>
        /// <param name="inFolder">Carpeta a evaluar.</param>
        /// <param name="inRecursively">True para que la búsqueda sea recursiva.</param>
        /// <param name="inCancellationToken">CancellationToken.</param>
        /// <param name="inSkipRecords">Número de registros a saltar. No aplica a los ficheros de caché.</param>
        /// <param name="inTakeRecords">Número de registros máximos a obtener. No aplica a los ficheros de caché.</param>
        /// <param name="inOrderMethod">Orden. No aplica a los ficheros de caché.</param>
        /// <param name="inOrderBy">Ordenación. No aplica a los ficheros de caché.</param>
        /// <param name="inExtensions">Extensiones que se desean obtener.</param>
        /// <returns>Elementos que contiene la carpeta.</returns>
        public async Task<IStorageItem[]> GetItemsAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken,
            int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod, StorageItemOrderBy inOrderBy, params string[] inExtensions)
        {
            if (!(inFolder is NetworkStorageFolder inNetworkFolder))
                return null;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);

                // Same root shortcut as the synchronous paged GetItems, awaiting GetStoragesAsync
                // with the token.
                if (inNetworkFolder.IsRoot && inNetworkFolder.ServerStorageItem == null)
                {
                    var response = await client.GetStoragesAsync(new GetStoragesRequest(), cancellationToken: inCancellationToken);
                    return FromReply(response.Storages);
                }
                else
                {
                    var request = new GetItemsCustomRequest();
                    request.Folder = ToRequest(inNetworkFolder);
                    request.Recursively = inRecursively;
                    request.SkipRecords = inSkipRecords;
                    request.TakeRecords = inTakeRecords;
                    // The same numeric enum casts apply as in the synchronous variant, so the two
                    // pairs of enums must stay aligned for both paths.
                    request.OrderMethod = (GetItemsCustomRequest.Types.GrpcOrderMethod)inOrderMethod;
                    request.OrderBy = (GetItemsCustomRequest.Types.GrpcOrderBy)inOrderBy;
                    ToRequest(inExtensions, request.Extensions);
                    var response = await client.GetItemsCustomAsync(request, cancellationToken: inCancellationToken);
                    return FromReply(response.Items);

                }
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetItemsAsync", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetItemsAsync", ex.ToString(), LogType.Error);
                return null;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Obtiene las carpetas que contiene la carpeta indicada.
        /// </summary>
        /// <param name="inFolder">Carpeta a evaluar.</param>
        /// <param name="inRecursively">True para que la búsqueda sea recursiva.</param>
        /// <returns>Carpetas que contiene la carpeta indicada.</returns>
        public IStorageFolder[] GetFolders(IStorageFolder inFolder, bool inRecursively)
        {
            if (!(inFolder is NetworkStorageFolder inNetworkFolder))
                return null;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);
                // At the virtual root each storage's root folder is returned, built with the extra
                // true argument. Elsewhere the server's folder messages are wrapped one to one.
                if (inNetworkFolder.IsRoot && inNetworkFolder.ServerStorageItem == null)
                {
                    var response = client.GetStorages(new GetStoragesRequest());
                    return FromReply(response.Storages);
                }
                else
                {
                    var response = client.GetFolders(new GetFoldersRequest() { Folder = ToRequest(inNetworkFolder), Recursively = inRecursively });
                    return FromReply(response.Folders);
                }
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetFolders", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetFolders", ex.ToString(), LogType.Error);
                return null;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Obtiene las carpetas que contiene la carpeta indicada en forma asíncrona.
        /// </summary>
        /// <param name="inFolder">Carpeta a evaluar.</param>
        /// <param name="inRecursively">True para que la búsqueda sea recursiva.</param>
        /// <param name="inCancellationToken">CancellationToken.</param>
        /// <returns>Carpetas que contiene la carpeta indicada.</returns>
        public async Task<IStorageFolder[]> GetFoldersAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken)
        {
            // Mirrors GetFolders, passing the token to both possible RPCs. A cancelled call ends
            // in a catch block and gives null.
            if (!(inFolder is NetworkStorageFolder inNetworkFolder))
                return null;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);
                if (inNetworkFolder.IsRoot && inNetworkFolder.ServerStorageItem == null)
                {
                    var response = await client.GetStoragesAsync(new GetStoragesRequest(), cancellationToken: inCancellationToken);
                    return FromReply(response.Storages);
                }
                else
                {
                    var response = await client.GetFoldersAsync(new GetFoldersRequest() { Folder = ToRequest(inNetworkFolder), Recursively = inRecursively }, cancellationToken: inCancellationToken);
                    return FromReply(response.Folders);
                }
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetFoldersAsync", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetFoldersAsync", ex.ToString(), LogType.Error);
                return null;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Obtiene el número de carpetas que contiene la carpeta indicada.
        /// </summary>
        /// <param name="inFolder">Carpeta a evaluar.</param>
        /// <param name="inRecursively">True para que la búsqueda sea recursiva.</param>
        /// <returns>Número de carpetas que contiene la carpeta indicada.</returns>
        public int GetFoldersNumber(IStorageFolder inFolder, bool inRecursively)
        {
            if (!(inFolder is NetworkStorageFolder inNetworkFolder))
                return 0;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);
                // At the root the folder count equals the number of storages. Below it the server
                // counts, honouring inRecursively, and no extension filter exists for folders.
                if (inNetworkFolder.IsRoot && inNetworkFolder.ServerStorageItem == null)
                {
                    var response = client.GetStorages(new GetStoragesRequest());
                    // A null storage list counts as zero.
                    if (response.Storages == null)
                        return 0;
                    return response.Storages.Count;
                }
                else
                {
                    var request = new GetFoldersNumberRequest();
                    request.Folder = ToRequest(inNetworkFolder);
                    request.Recursively = inRecursively;
                    var response = client.GetFoldersNumber(request);
                    return response.Number;
                }
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetFoldersNumber", "No valid license on GalriVo'Server", LogType.Error);
                }
                return 0;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetFoldersNumber", ex.ToString(), LogType.Error);
                return 0;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Obtiene el número de carpetas que contiene la carpeta indicada en forma asíncrona.
        /// </summary>
        /// <param name="inFolder">Carpeta a evaluar.</param>
        /// <param name="inRecursively">True para que la búsqueda sea recursiva.</param>
        /// <param name="inCancellationToken">CancellationToken.</param>
        /// <returns>Número de carpetas que contiene la carpeta indicada.</returns>
        public async Task<int> GetFoldersNumberAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken)
        {
            if (!(inFolder is NetworkStorageFolder inNetworkFolder))
                return 0;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);
                // Same counting rule as GetFoldersNumber, with the token passed to both RPCs.
                if (inNetworkFolder.IsRoot && inNetworkFolder.ServerStorageItem == null)
                {
                    var response = await client.GetStoragesAsync(new GetStoragesRequest(), cancellationToken: inCancellationToken);
                    if (response.Storages == null)
                        return 0;
                    return response.Storages.Count;
                }
                else
                {
                    var request = new GetFoldersNumberRequest();
                    request.Folder = ToRequest(inNetworkFolder);
                    request.Recursively = inRecursively;
                    var response = await client.GetFoldersNumberAsync(request, cancellationToken: inCancellationToken);
                    return response.Number;
                }
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetFoldersNumberAsync", "No valid license on GalriVo'Server", LogType.Error);
                }
                return 0;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetFoldersNumberAsync", ex.ToString(), LogType.Error);
                return 0;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Obtiene las carpetas que contiene la carpeta indicada.
        /// </summary>
        /// <param name="inFolder">Carpeta a evaluar.</param>
        /// <param name="inRecursively">True para que la búsqueda sea recursiva.</param>
        /// <param name="inSkipRecords">Número de registros a saltar. No aplica a los ficheros de caché.</param>
        /// <param name="inTakeRecords">Número de registros máximos a obtener. No aplica a los ficheros de caché.</param>
        /// <param name="inOrderMethod">Orden. No aplica a los ficheros de caché.</param>
        /// <returns>Carpetas que contiene la carpeta indicada.</returns>
        public IStorageFolder[] GetFolders(IStorageFolder inFolder, bool inRecursively, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod)
        {
            if (!(inFolder is NetworkStorageFolder inNetworkFolder))
                return null;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);

                // Root listing again ignores paging and ordering and returns every storage root.
                if (inNetworkFolder.IsRoot && inNetworkFolder.ServerStorageItem == null)
                {
                    var response = client.GetStorages(new GetStoragesRequest());
                    return FromReply(response.Storages);
                }
                else
                {
                    var request = new GetFoldersCustomRequest();
                    request.Folder = ToRequest(inNetworkFolder);
                    request.Recursively = inRecursively;
                    request.SkipRecords = inSkipRecords;
                    request.TakeRecords = inTakeRecords;
                    // Unlike the item variant there is no OrderBy. Only the order method is cast
                    // numerically to GrpcOrderMethod, so the two enums must keep matching numbers.
                    request.OrderMethod = (GetFoldersCustomRequest.Types.GrpcOrderMethod)inOrderMethod;
                    var response = client.GetFoldersCustom(request);
                    return FromReply(response.Folders);
                }
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetFolders", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetFolders", ex.ToString(), LogType.Error);
                return null;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Obtiene las carpetas que contiene la carpeta indicada en forma asíncrona.
        /// </summary>
        /// <param name="inFolder">Carpeta a evaluar.</param>
        /// <param name="inRecursively">True para que la búsqueda sea recursiva.</param>
        /// <param name="inCancellationToken">CancellationToken.</param>
        /// <param name="inSkipRecords">Número de registros a saltar. No aplica a los ficheros de caché.</param>
        /// <param name="inTakeRecords">Número de registros máximos a obtener. No aplica a los ficheros de caché.</param>
        /// <param name="inOrderMethod">Orden. No aplica a los ficheros de caché.</param>
        /// <returns>Carpetas que contiene la carpeta indicada.</returns>
        public async Task<IStorageFolder[]> GetFoldersAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod)
        {
            if (!(inFolder is NetworkStorageFolder inNetworkFolder))
                return null;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);

                // Same branching as the synchronous paged GetFolders, awaiting the call chosen.
                if (inNetworkFolder.IsRoot && inNetworkFolder.ServerStorageItem == null)
                {
                    var response = await client.GetStoragesAsync(new GetStoragesRequest(), cancellationToken: inCancellationToken);
                    return FromReply(response.Storages);
                }
                else
                {
                    var request = new GetFoldersCustomRequest();
                    request.Folder = ToRequest(inNetworkFolder);
                    request.Recursively = inRecursively;
                    request.SkipRecords = inSkipRecords;
                    request.TakeRecords = inTakeRecords;
                    request.OrderMethod = (GetFoldersCustomRequest.Types.GrpcOrderMethod)inOrderMethod;
                    var response = await client.GetFoldersCustomAsync(request, cancellationToken: inCancellationToken);
                    return FromReply(response.Folders);
                }
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetFoldersAsync", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetFoldersAsync", ex.ToString(), LogType.Error);
                return null;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Obtiene los ficheros que contiene la carpeta indicada.
        /// </summary>
        /// <param name="inFolder">Carpeta a evaluar.</param>
        /// <param name="inRecursively">True para que la búsqueda sea recursiva.</param>
        /// <returns>Ficheros que contiene la carpeta indicada.</returns>
        public IStorageFile[] GetFiles(IStorageFolder inFolder, bool inRecursively)
        {
            if (!(inFolder is NetworkStorageFolder inNetworkFolder))
                return null;
            // The virtual root holds storages only, so file listing returns null there without any
            // call. That is null, not an empty array, the same value as a failure.
            if ((inNetworkFolder.IsRoot && inNetworkFolder.ServerStorageItem == null))
                return null;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);
                // Sends no extension filter. The overload taking inExtensions fills
                // request.Extensions instead.
                var response = client.GetFiles(new GetFilesRequest() { Folder = ToRequest(inNetworkFolder), Recursively = inRecursively });
                return FromReply(response.Files);
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetFiles", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetFiles", ex.ToString(), LogType.Error);
                return null;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Obtiene los ficheros que contiene la carpeta indicada en forma asíncrona.
        /// </summary>
        /// <param name="inFolder">Carpeta a evaluar.</param>
        /// <param name="inRecursively">True para que la búsqueda sea recursiva.</param>
        /// <param name="inCancellationToken">CancellationToken.</param>
        /// <returns>Ficheros que contiene la carpeta indicada.</returns>
        public async Task<IStorageFile[]> GetFilesAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken)
        {
            if (!(inFolder is NetworkStorageFolder inNetworkFolder))
                return null;
            // Same root rule as GetFiles, checked before any channel is created.
            if (inNetworkFolder.IsRoot && inNetworkFolder.ServerStorageItem == null)
                return null;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);
                var response = await client.GetFilesAsync(new GetFilesRequest() { Folder = ToRequest(inNetworkFolder), Recursively = inRecursively }, cancellationToken: inCancellationToken);
                return FromReply(response.Files);
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetFilesAsync", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetFilesAsync", ex.ToString(), LogType.Error);
                return null;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Obtiene los ficheros que contiene la carpeta indicada.
        /// </summary>
        /// <param name="inFolder">Carpeta a evaluar.</param>
        /// <param name="inRecursively">True para que la búsqueda sea recursiva.</param>
        /// <param name="inExtensions">Extensiones que se desean obtener.</param>
        /// <returns>Ficheros que contiene la carpeta indicada.</returns>
        public IStorageFile[] GetFiles(IStorageFolder inFolder, bool inRecursively, params string[] inExtensions)
        {
            if (!(inFolder is NetworkStorageFolder inNetworkFolder))
                return null;
            // Same root rule as the other GetFiles overloads.
            if (inNetworkFolder.IsRoot && inNetworkFolder.ServerStorageItem == null)
                return null;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);
                var request = new GetFilesRequest();
                request.Folder = ToRequest(inNetworkFolder);
                request.Recursively = inRecursively;
                // A null or empty inExtensions adds nothing, so the server then gets the same
                // request as from the overload without extensions.
                ToRequest(inExtensions, request.Extensions);
                var response = client.GetFiles(request);
                return FromReply(response.Files);
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetFiles", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetFiles", ex.ToString(), LogType.Error);
                return null;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Obtiene los ficheros que contiene la carpeta indicada en forma asíncrona.
        /// </summary>
        /// <param name="inFolder">Carpeta a evaluar.</param>
        /// <param name="inRecursively">True para que la búsqueda sea recursiva.</param>
        /// <param name="inCancellationToken">CancellationToken.</param>
        /// <param name="inExtensions">Extensiones que se desean obtener.</param>
        /// <returns>Ficheros que contiene la carpeta indicada.</returns>
        public async Task<IStorageFile[]> GetFilesAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, params string[] inExtensions)
        {
            if (!(inFolder is NetworkStorageFolder inNetworkFolder))
                return null;
            // Same root rule and request shape as the synchronous overload with extensions, with
            // the token bound to the call.
            if (inNetworkFolder.IsRoot && inNetworkFolder.ServerStorageItem == null)
                return null;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);
                var request = new GetFilesRequest();
                request.Folder = ToRequest(inNetworkFolder);
                request.Recursively = inRecursively;
                ToRequest(inExtensions, request.Extensions);
                var response = await client.GetFilesAsync(request, cancellationToken: inCancellationToken);
                return FromReply(response.Files);
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetFilesAsync", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetFilesAsync", ex.ToString(), LogType.Error);
                return null;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Comprueba si el objeto indicado existe (carpeta o fichero).
        /// </summary>
        /// <param name="inFile">Fichero a comprobar.</param>
        /// <returns>True cuando existe.</returns>
        public bool Exists(IStorageFile inFile)
        {
            // A non-network file is reported as not existing without contacting the server.
            if (!(inFile is NetworkStorageFile networkFile))
                return false;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);
                var response = client.Exists(new ExistsRequest() { File = ToRequest(networkFile) });
                // Reports only the server's Ret flag. A connection or RPC failure also gives
                // false, so false cannot tell a missing file from an unreachable server.
                return response.Ret;
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.Exists", "No valid license on GalriVo'Server", LogType.Error);
                }
                return false;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.Exists", ex.ToString(), LogType.Error);
                return false;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Comprueba si el objeto indicado existe (carpeta o fichero) de forma asíncrona.
        /// </summary>
        /// <param name="inFile">Fichero a comprobar.</param>
        /// <returns>True cuando existe.</returns>
        public async Task<bool> ExistsAsync(IStorageFile inFile)
        {
            // Same request as Exists. No cancellation token is passed to the awaited call.
            if (!(inFile is NetworkStorageFile networkFile))
                return false;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);
                var response = await client.ExistsAsync(new ExistsRequest() { File = ToRequest(networkFile) });
                return response.Ret;
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.Exists", "No valid license on GalriVo'Server", LogType.Error);
                }
                return false;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.Exists", ex.ToString(), LogType.Error);
                return false;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Comprueba si puede leer el fichero indicado.
        /// </summary>
        /// <param name="inFile">Fichero.</param>
        /// <param name="inContext">Contexto de lectura.</param>
        /// <returns><see cref="CanReadFileResult"/>.</returns>
        public CanReadFileResult CanReadFile(IStorageFile inFile, CanReadFileContext inContext)
        {
            // Answers CanRead for any file, network or not, without contacting the server. Whether
            // the file can be read only shows when ReadFile runs.
            return CanReadFileResult.CanRead;
        }

        /// <summary>
        /// Comprueba si puede leer el fichero indicado.
        /// </summary>
        /// <param name="inFile">Fichero.</param>
        /// <param name="inContext">Contexto de lectura.</param>
        /// <param name="inCancellationToken">CancellationToken.</param>
        /// <returns>Task.</returns>
        public Task<CanReadFileResult> CanReadFileAsync(IStorageFile inFile, CanReadFileContext inContext, CancellationToken inCancellationToken)
        {
            // Returns an already-completed task with the same constant answer. The token is not
            // observed.
            return Task.FromResult(CanReadFileResult.CanRead);
        }

        /// <summary>
        /// Abre un <see cref="Stream"/> con el fichero indicado.
        /// La extensión del fichero es consecuencia de llamar a esta función y está disponible cuando retorna.
        /// </summary>
        /// <param name="inFile">Fichero.</param>
        /// <param name="inCancellationToken">CancellationToken.</param>
        /// <param name="inProgress">Progress.</param>
        /// <returns>Stream.</returns>
        public Stream ReadFile(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // A non-network file returns null before any progress level is pushed or any channel
            // is opened.
            if (!(inFile is NetworkStorageFile networkFile))
                return null;
            GrpcChannel channel = null;
            IProgressHelper progressHelper = null;
            // Counts how many levels were pushed on progressHelper with Up, so the finally block
            // can call Down the same number of times. Up runs once for the header and once per
            // ProgressTitle message, so a header plus two titles leads to 3 Down calls.
            int inc = 0;
            if (inProgress != null)
            {
                // The helper is looked up only when a progress receiver is supplied. Without
                // inProgress no titles are pushed and no percentages are reported.
                progressHelper = ApplicationContext.Current.FindHelper<IProgressHelper>();
            }

            try
            {
                var client = CreateClient(out channel);

                // These defaults are sent to the server when no tolerance provider exists: 0.01
                // linear and 10 degrees converted to radians, about 0.1745. A provider replaces
                // both with its visualization tolerances.
                double maximumTolerance = 0.01;
                double minimumAngle = Angle.DegreesToRadians(10);
                var tolerances = ApplicationContext.Current.DefaultTolerancesService.GetTolerancesProvider();
                if (tolerances != null)
                {
                    maximumTolerance = tolerances.VisualizationLinearTolerance;
                    minimumAngle = tolerances.VisualizationAngularTolerance;
                }

                ReadFileRequest message = new ReadFileRequest() { File = ToRequest(networkFile), LinearTolerance = maximumTolerance, AngularTolerance = minimumAngle };
                // Server-streaming call. The reply is a sequence of messages, each carrying one of
                // Header, Progress, ProgressTitle or Result, read in the loop below until the
                // stream ends.
                var reply = client.ReadFile(message, cancellationToken: inCancellationToken);
                long progress = 0;
                int lastProgress = 0;
                double progressEnd = 0;
                IProgress<ProgressValue> progressProvider = null;
                // Every Result chunk is appended to this in-memory stream, so the whole file is
                // held in memory before it is returned. The caller receives the stream and
                // disposes it.
                MemoryStream resultStream = new MemoryStream();
                while (true)
                {
                    // Checked before each wait. GetAwaiter().GetResult() blocks the calling thread
                    // until the next message arrives, and MoveNext returning false ends the loop
                    // normally.
                    inCancellationToken.ThrowIfCancellationRequested();
                    if (!reply.ResponseStream.MoveNext(inCancellationToken).ConfigureAwait(false).GetAwaiter().GetResult())
                        break;

                    var current = reply.ResponseStream.Current;
                    if (current.ResponseTypeCase == ReadFileReply.ResponseTypeOneofCase.Header)
                    {
                        // The Header fixes the file's ReadFileExt, which OpenFile reads right
                        // after this method returns.
                        networkFile.ReadFileExt = current.Header.ReadFileExt;
                        // progressEnd is one percent of the announced length. Percent reporting
                        // starts only once this message sets progressProvider, so chunks arriving
                        // before a Header are stored but not counted.
                        progressEnd = current.Header.StreamLength / 100.0;
                        progressProvider = inProgress;
                        if (progressHelper != null)
                        {
                            progressHelper.Up(Resources.NetworkStorageConnector_DownloadFile);
                            inc++;
                        }
                    }
                    else if (current.ResponseTypeCase == ReadFileReply.ResponseTypeOneofCase.Progress)
                    {
                        // Server-side progress is forwarded as given, with its main and sub parts,
                        // separate from the byte-based percentage below.
                        inProgress?.Report(new ProgressValue(current.Progress.Main, current.Progress.Sub));
                    }
                    else if (current.ResponseTypeCase == ReadFileReply.ResponseTypeOneofCase.ProgressTitle)
                    {
                        if (progressHelper != null)
                        {
                            progressHelper.Up(current.ProgressTitle.Title);
                            inc++;
                        }
                    }
                    else if (current.ResponseTypeCase == ReadFileReply.ResponseTypeOneofCase.Result)
                    {
                        // Each chunk is written as it arrives. After a Header, progress holds the
                        // bytes received so far and progress / progressEnd is the percent: for a
                        // 2,000,000-byte stream progressEnd is 20,000, so after 50,000 bytes
                        // newProgress is 2. Only increases are reported, never one report per
                        // chunk.
                        current.Result.Buffer.WriteTo(resultStream);
                        if (progressProvider is IProgress<ProgressValue>)
                        {
                            progress += current.Result.Buffer != null ? current.Result.Buffer.Length : 0;
                            int newProgress = (int) (progress / progressEnd);
                            if (newProgress > lastProgress)
                            {
                                lastProgress = newProgress;
                                progressProvider.Report(new ProgressValue(newProgress));
                            }
                        }
                    }
                }
                // Rewound so the reader starts at the first byte. After the writes the position
                // would otherwise be at the end.
                resultStream.Seek(0, SeekOrigin.Begin);
                return resultStream;
            }
            catch (Grpc.Core.RpcException ex)
            {
                // Only RpcException is caught. Cancellation raised by ThrowIfCancellationRequested
                // and any other exception leave the method, after the finally block has disposed
                // the channel and popped the progress levels.
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.ReadFile", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            finally
            {
                channel?.Dispose();
                if (progressHelper != null)
                {
                    // Pops exactly the levels pushed above, also when the loop ended by exception,
                    // so the progress display returns to its depth before the call.
                    while (inc > 0)
                    {
                        progressHelper.Down();
                        inc--;
                    }
                }
            }
        }

        /// <summary>
        /// Abre el fichero indicado.
        /// La extensión del fichero es consecuencia de llamar a esta función y está disponible cuando retorna.
        /// </summary>
        /// <param name="inFile">Fichero.</param>
        /// <param name="inCancellationToken">CancellationToken.</param>
        /// <param name="inProgress">Progress.</param>
        /// <returns>Stream.</returns>
        public async Task<Stream> ReadFileAsync(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Uses the same message protocol and progress handling as ReadFile. Here the next
            // message is awaited, and the cancellation check runs after each received message
            // instead of before waiting.
            if (!(inFile is NetworkStorageFile storageFile))
                return null;
            GrpcChannel channel = null;
            IProgressHelper progressHelper = null;
            int inc = 0;
            if (inProgress != null)
            {
                progressHelper = ApplicationContext.Current.FindHelper<IProgressHelper>();
            }

            try
            {
                var client = CreateClient(out channel);

                double maximumTolerance = 0.01;
                double minimumAngle = Angle.DegreesToRadians(10);
                var tolerances = ApplicationContext.Current.DefaultTolerancesService.GetTolerancesProvider();
                if (tolerances != null)
                {
                    maximumTolerance = tolerances.VisualizationLinearTolerance;
                    minimumAngle = tolerances.VisualizationAngularTolerance;
                }
                ReadFileRequest message = new ReadFileRequest() { File = ToRequest(storageFile), LinearTolerance = maximumTolerance, AngularTolerance = minimumAngle };
                // The streaming call is started synchronously. Only reading its messages is
                // awaited in the loop.
                var reply = client.ReadFile(message, cancellationToken: inCancellationToken);
                long progress = 0;
                int lastProgress = 0;
                double progressEnd = 0;
                IProgress<ProgressValue> progressProvider = null;
                MemoryStream resultStream = new MemoryStream();
                while (await reply.ResponseStream.MoveNext(inCancellationToken))
                {
                    inCancellationToken.ThrowIfCancellationRequested();

                    var current = reply.ResponseStream.Current;
                    if (current.ResponseTypeCase == ReadFileReply.ResponseTypeOneofCase.Header)
                    {
                        // As in ReadFile, this is where ReadFileExt is set that OpenFileAsync
                        // depends on.
                        storageFile.ReadFileExt = current.Header.ReadFileExt;
                        progressEnd = current.Header.StreamLength / 100.0;
                        progressProvider = inProgress;
                        if (progressHelper != null)
                        {
                            progressHelper.Up(Resources.NetworkStorageConnector_DownloadFile);
                            inc++;
                        }
                    }
                    else if (current.ResponseTypeCase == ReadFileReply.ResponseTypeOneofCase.Progress)
                    {
                        inProgress?.Report(new ProgressValue(current.Progress.Main, current.Progress.Sub));
                    }
                    else if (current.ResponseTypeCase == ReadFileReply.ResponseTypeOneofCase.ProgressTitle)
                    {
                        if (progressHelper != null)
                        {
                            progressHelper.Up(current.ProgressTitle.Title);
                            inc++;
                        }
                    }
                    else if (current.ResponseTypeCase == ReadFileReply.ResponseTypeOneofCase.Result)
                    {
                        current.Result.Buffer.WriteTo(resultStream);
                        if (progressProvider is IProgress<ProgressValue>)
                        {
                            progress += current.Result.Buffer != null ? current.Result.Buffer.Length : 0;
                            // Same integer percent as in ReadFile: bytes so far divided by one
                            // percent of the header's length, reported only when it grows.
                            int newProgress = (int)(progress / progressEnd);
                            if (newProgress > lastProgress)
                            {
                                lastProgress = newProgress;
                                progressProvider.Report(new ProgressValue(newProgress));
                            }
                        }
                    }
                }
                resultStream.Seek(0, SeekOrigin.Begin);
                return resultStream;
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.ReadFileAsync", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            finally
            {
                channel?.Dispose();
                if (progressHelper != null)
                {
                    while (inc > 0)
                    {
                        progressHelper.Down();
                        inc--;
                    }
                }
            }
        }

        /// <summary>
        /// Abre un <see cref="Stream"/> para escribir el fichero indicado.
        /// La extensión del fichero no se ve afectada por llamar a esta función.
        /// </summary>
        /// <param name="inFile">Fichero.</param>
        /// <returns>Stream a disponer después de la escritura del fichero para cerrarlo.</returns>
        public Stream WriteFile(IStorageFile inFile)
        {
            // A non-network file gives null before any channel exists.
            if (!(inFile is NetworkStorageFile networkFile))
                return null;
            try
            {
                var client = CreateClient(out var loadChannel);
                var call = client.WriteFile();
                // A client-streaming call is opened at once and handed, with the client, the
                // channel and the converted file description, to NetworkStorageFileStream. The
                // channel is not disposed here but passed on to the stream, which the caller must
                // dispose.
                return new NetworkStorageFileStream(ToRequest(networkFile), client, loadChannel, call);
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.WriteFileAsync", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.WriteFileAsync", ex.ToString(), LogType.Error);
                return null;
            }
        }

        /// <summary>
        /// Abre un <see cref="Stream"/> para escribir el fichero indicado de forma asíncrona.
        /// La extensión del fichero no se ve afectada por llamar a esta función.
        /// </summary>
        /// <param name="inFile">Fichero.</param>
        /// <param name="inCancellationToken">CancellationToken.</param>
        /// <returns>Stream a disponer después de la escritura del fichero para cerrarlo.</returns>
        public Task<Stream> WriteFileAsync(IStorageFile inFile, CancellationToken inCancellationToken)
        {
            // Nothing here is awaited: the streaming call is opened synchronously and the stream
            // is wrapped in a completed task. The token is bound to the streaming call itself.
            if (!(inFile is NetworkStorageFile networkFile))
                return null;
            try
            {
                var client = CreateClient(out var loadChannel);
                var call = client.WriteFile(cancellationToken: inCancellationToken);
                return Task.FromResult<Stream>(new NetworkStorageFileStream(ToRequest(networkFile), client, loadChannel, call));
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.WriteFileAsync", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.WriteFileAsync", ex.ToString(), LogType.Error);
                return null;
            }
        }

        /// <summary>
        /// Abre un <see cref="GalriVo.Core.RW.IFile"/> leyendo el fichero indicado.
        /// </summary>
        /// <param name="inFile">Fichero.</param>
        /// <param name="inCancellationToken">CancellationToken.</param>
        /// <param name="inProgress">Progreso.</param>
        /// <returns><see cref="GalriVo.Core.RW.IFile"/>.</returns>
        public IFile OpenFile(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Order matters. ReadFile sets inFile.ReadFileExt from the stream's Header, and only
            // after it returns is that extension passed to the reader factory to choose the
            // format.
            Stream inputStream = ReadFile(inFile, inCancellationToken, inProgress);
            return ApplicationContext.Current.FileReaderFactory.ReadFile(inputStream, inFile.ReadFileExt, inCancellationToken, inProgress);
        }

        /// <summary>
        /// Abre un <see cref="GalriVo.Core.RW.IFile"/> leyendo el fichero indicado de forma asíncrona.
        /// </summary>
        /// <param name="inFile">Fichero.</param>
        /// <param name="inCancellationToken">CancellationToken.</param>
        /// <param name="inProgress">Progreso.</param>
        /// <returns><see cref="GalriVo.Core.RW.IFile"/>.</returns>
        public async Task<IFile> OpenFileAsync(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Awaiting ReadFileAsync first means ReadFileExt has been set from the Header before
            // the factory reads it.
            Stream inputStream = await ReadFileAsync(inFile, inCancellationToken, inProgress);
            return ApplicationContext.Current.FileReaderFactory.ReadFile(inputStream, inFile.ReadFileExt, inCancellationToken, inProgress);
        }

        /// <summary>
        /// Obtiene las propiedades del fichero indicado.
        /// </summary>
        /// <param name="inFile">Fichero.</param>
        /// <returns>Propiedades del fichero.</returns>
        public FileProperties GetProperties(IStorageFile inFile)
        {
            // A non-network file gets FileProperties.Empty without any request.
            if (!(inFile is NetworkStorageFile inNetworkFile))
                return FileProperties.Empty;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);
                var request = new GetPropertiesRequest();
                request.File = ToRequest(inNetworkFile);
                var response = client.GetProperties(request);
                // LastModification comes from a protobuf Timestamp converted by ToDateTime, which
                // yields a UTC DateTime. If the reply lacks Properties, the resulting
                // NullReferenceException is caught by the general handler, logged and turned into
                // Empty.
                return new FileProperties()
                {
                    Size = response.Properties.Size,
                    LastModification = response.Properties.LastModification.ToDateTime()
                };
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetProperties", "No valid license on GalriVo'Server", LogType.Error);
                }
                return FileProperties.Empty;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetProperties", ex.ToString(), LogType.Error);
                return FileProperties.Empty;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Obtiene las propiedades del fichero indicado.
        /// </summary>
        /// <param name="inFile">Fichero.</param>
        /// <param name="inCancellationToken">CancellationToken.</param>
        /// <returns>Propiedades del fichero.</returns>
        public async Task<FileProperties> GetPropertiesAsync(IStorageFile inFile, CancellationToken inCancellationToken)
        {
            if (!(inFile is NetworkStorageFile inNetworkFile))
                return FileProperties.Empty;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);
                var request = new GetPropertiesRequest();
                request.File = ToRequest(inNetworkFile);
                var response = await client.GetPropertiesAsync(request, cancellationToken: inCancellationToken);
                // Builds the same mapping as GetProperties, including the UTC conversion of the
                // timestamp.
                return new FileProperties()
                {
                    Size = response.Properties.Size,
                    LastModification = response.Properties.LastModification.ToDateTime()
                };
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetPropertiesAsync", "No valid license on GalriVo'Server", LogType.Error);
                }
                return FileProperties.Empty;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetPropertiesAsync", ex.ToString(), LogType.Error);
                return FileProperties.Empty;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Olbtiene la cabecera del fichero.
        /// </summary>
        /// <param name="inFile">Fichero.</param>
        /// <returns>Cabecera del fichero.</returns>
        public IFileHeader GetFileHeader(IStorageFile inFile)
        {
            if (!(inFile is NetworkStorageFile inNetworkFile))
                return null;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);
                var request = new GetFileHeaderRequest();
                request.File = ToRequest(inNetworkFile);
                var response = client.GetFileHeader(request);
                // A reply without a buffer yields null. Otherwise the bytes are copied into a
                // MemoryStream, rewound to position 0 and parsed by FileHeader.Load, and the
                // stream is disposed once parsing ends.
                if (response.Buffer == null)
                    return null;
                FileHeader fileHeader = null;
                using (var bufferStream = new MemoryStream())
                {
                    response.Buffer.WriteTo(bufferStream);
                    bufferStream.Seek(0, SeekOrigin.Begin);
                    fileHeader = FileHeader.Load(bufferStream);
                }
                return fileHeader;
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetFileHeader", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetFileHeader", ex.ToString(), LogType.Error);
                return null;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Olbtiene la cabecera del fichero.
        /// </summary>
        /// <param name="inFile">Fichero.</param>
        /// <param name="inCancellationToken">CancellationToken.</param>
        /// <returns>Cabecera del fichero.</returns>
        public async Task<IFileHeader> GetFileHeaderAsync(IStorageFile inFile, CancellationToken inCancellationToken)
        {
            if (!(inFile is NetworkStorageFile inNetworkFile))
                return null;
            GrpcChannel channel = null;
            try
            {
                var client = CreateClient(out channel);
                var request = new GetFileHeaderRequest();
                request.File = ToRequest(inNetworkFile);
                var response = await client.GetFileHeaderAsync(request, cancellationToken: inCancellationToken);
                if (response.Buffer == null)
                    return null;
                FileHeader fileHeader = null;
                using (var bufferStream = new MemoryStream())
                {
                    response.Buffer.WriteTo(bufferStream);
                    bufferStream.Seek(0, SeekOrigin.Begin);
                    // The async variant also passes its token to the load step, so a cancellation
                    // can interrupt parsing as well as the RPC.
                    fileHeader = FileHeader.Load(bufferStream, inCancellationToken, null);
                }
                return fileHeader;
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (String.Equals("License", ex.Status.Detail, StringComparison.Ordinal))
                        LogHelper.Log("NetworkStorageConnector.GetFileHeaderAsync", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Log("NetworkStorageConnector.GetFileHeaderAsync", ex.ToString(), LogType.Error);
                return null;
            }
            finally
            {
                channel?.Dispose();
            }
        }

        /// <summary>
        /// Turns the host text into one IPAddress. An exact "localhost" gives the loopback address
        /// without DNS, an address literal is parsed directly, and any other name is resolved
        /// through DNS, preferring the first IPv4 result and falling back to the first IPv6 one.
        /// When neither is found the problem is logged and an ArgumentException is thrown, which
        /// the callers' catch blocks turn into their failure value.
        /// </summary>
        private static IPAddress ResolveAddress(String hostStr)
        {
            if (hostStr == "localhost") return IPAddress.Loopback;
            //Resolving IPV4
            if (!IPAddress.TryParse(hostStr, out IPAddress hostIp))
            {
                hostIp = ResolveAddress(hostStr, AddressFamily.InterNetwork);
                // And fallback to IPv6
                if (hostIp == null)
                {
                    hostIp = ResolveAddress(hostStr, AddressFamily.InterNetworkV6);
                }
            }

            // If we don't have an IP address at this point, we got a bad hostname
            if (hostIp == null)
            {
                LogHelper.Log("NetworkStorageConnector.ResolveAddress", "Invalid address: " + hostStr, LogType.Error);
                throw new ArgumentException("Invalid address: " + hostStr);
            }
            return hostIp;
        }

        private static IPAddress ResolveAddress(String hostStr, AddressFamily addressFamily)
        {
            // GetHostEntry does a full lookup on every call, and this overload runs once per
            // address family, so a name with no IPv4 address is looked up twice. Lookup errors
            // from GetHostEntry are not caught here.
            IPAddress[] addressList = Dns.GetHostEntry(hostStr).AddressList;
            foreach (IPAddress address in addressList)
            {
                if (address.AddressFamily == addressFamily)
                {
                    return address;
                }
            }
            return null;
        }

        private GrpcChannel CreateChannel()
        {
            // Both AppContext switches are process-wide and are set again on every channel
            // creation. The unencrypted HTTP/2 switch is turned on only for plain http.
            string scheme = useHttps ? HttpsScheme : HttpScheme;
            if (!useHttps)
            {
                AppContext.SetSwitch("System.Net.Http.SocketsHttpHandler.Http2UnencryptedSupport", true);
            }
            AppContext.SetSwitch("System.Net.Http.SocketsHttpHandler.Http2Support", true);
            string resolvedAddress = ResolveAddress(host).ToString();
            string hostAddress = useHttps ? host : resolvedAddress;
            return GrpcChannel.ForAddress(String.Format("{0}://{1}:{2}", scheme, hostAddress, port), new GrpcChannelOptions
            {
                // The server's Kestrel speaks HTTP/1.1 only: gRPC-Web over HTTP/2 is refused (HTTP_1_1_REQUIRED).
                HttpHandler = new GrpcWebHandler(new HttpClientHandler()) { HttpVersion = HttpVersion.Version11 }
            });
        }

        private ConnectedStorage.ConnectedStorageClient CreateClient(out GrpcChannel outChannel)
        {
            // The channel is returned through out because the caller owns it and must dispose it.
            // Callers declare it before their try, so a failure after creation still reaches their
            // finally block.
            outChannel = CreateChannel();
            return new ConnectedStorage.ConnectedStorageClient(outChannel);
        }

        private string[] FromReply(Google.Protobuf.Collections.RepeatedField<string> inRepeatedField)
        {
            // All FromReply overloads share three outcomes: null stays null, an empty field
            // becomes an empty array, and otherwise the elements are converted by index in reply
            // order.
            if (inRepeatedField == null)
                return null;
            if (inRepeatedField.Count == 0)
                return new string[0];
            string[] outStrings = new string[inRepeatedField.Count];
            for (int i = 0; i < inRepeatedField.Count; i++)
            {
                outStrings[i] = inRepeatedField[i];
            }
            return outStrings;
        }
        private IStorageItem[] FromReply(Google.Protobuf.Collections.RepeatedField<GetItemsReply.Types.GetItemReply> inRepeatedField)
        {
            if (inRepeatedField == null)
                return null;
            if (inRepeatedField.Count == 0)
                return new IStorageItem[0];
            IStorageItem[] outStorageItems = new IStorageItem[inRepeatedField.Count];
            for (int i = 0; i < inRepeatedField.Count; i++)
            {
                GetItemsReply.Types.GetItemReply storageItem = inRepeatedField[i];
                switch (storageItem.ItemTypeCase)
                {
                    // A oneof with neither case set leaves a null entry instead of being skipped.
                    // The array length therefore always equals the reply count, and callers must
                    // tolerate null slots.
                    case GetItemsReply.Types.GetItemReply.ItemTypeOneofCase.None:
                        outStorageItems[i] = null;
                        break;
                    case GetItemsReply.Types.GetItemReply.ItemTypeOneofCase.Folder:
                        outStorageItems[i] = new NetworkStorageFolder(connectorIdentifier, storageItem.Folder);
                        break;
                    case GetItemsReply.Types.GetItemReply.ItemTypeOneofCase.File:
                        outStorageItems[i] = new NetworkStorageFile(connectorIdentifier, storageItem.File);
                        break;
                }
            }
            return outStorageItems;
        }
        /// <summary>
        /// Same mapping as the GetItemsReply overload, written again because the paged reply nests
        /// its own generated item type.
        /// </summary>
        private IStorageItem[] FromReply(Google.Protobuf.Collections.RepeatedField<GetItemsCustomReply.Types.GetItemReply> inRepeatedField)
        {
            if (inRepeatedField == null)
                return null;
            if (inRepeatedField.Count == 0)
                return new IStorageItem[0];
            IStorageItem[] outStorageItems = new IStorageItem[inRepeatedField.Count];
            for (int i = 0; i < inRepeatedField.Count; i++)
            {
                GetItemsCustomReply.Types.GetItemReply storageItem = inRepeatedField[i];
                switch (storageItem.ItemTypeCase)
                {
                    case GetItemsCustomReply.Types.GetItemReply.ItemTypeOneofCase.None:
                        outStorageItems[i] = null;
                        break;
                    case GetItemsCustomReply.Types.GetItemReply.ItemTypeOneofCase.Folder:
                        outStorageItems[i] = new NetworkStorageFolder(connectorIdentifier, storageItem.Folder);
                        break;
                    case GetItemsCustomReply.Types.GetItemReply.ItemTypeOneofCase.File:
                        outStorageItems[i] = new NetworkStorageFile(connectorIdentifier, storageItem.File);
                        break;
                }
            }
            return outStorageItems;
        }
        private IStorageFolder[] FromReply(Google.Protobuf.Collections.RepeatedField<GrpcStorage> inRepeatedField)
        {
            if (inRepeatedField == null)
                return null;
            if (inRepeatedField.Count == 0)
                return new IStorageFolder[0];
            IStorageFolder[] outStorageFolders = new IStorageFolder[inRepeatedField.Count];
            for (int i = 0; i < inRepeatedField.Count; i++)
            {
                // Each storage is represented by its root folder, wrapped with the extra true
                // argument that the other folder conversions do not pass. These are the entries
                // returned for the virtual root.
                outStorageFolders[i] = new NetworkStorageFolder(connectorIdentifier, inRepeatedField[i].GrpcRootFolder, true);
            }
            return outStorageFolders;
        }
        private static GrpcStorageFolder ToRequest(NetworkStorageFolder inFolder)
        {
            // Gives null when the wrapper, its server item or that item's Path is missing or
            // empty. For a normal folder, id, path, name and root flag are copied, and the parent
            // chain is converted recursively through Convert up to a folder with no parent.
            if (inFolder == null)
                return null;
            IStorageFolder serverStorageFolder = inFolder.ServerStorageItem; 
            if (serverStorageFolder == null || string.IsNullOrEmpty(serverStorageFolder.Path))
                return null;
            return new GrpcStorageFolder()
            {
                GrpcConnectorId = serverStorageFolder.ConnectorId.ToString(),
                GrpcPath = serverStorageFolder.Path,
                GrpcName = serverStorageFolder.Name,
                GrpcParentFolder = Convert(serverStorageFolder.ParentFolder),
                GrpcIsRoot = serverStorageFolder.IsRoot
            };
        }
        /// <summary>
        /// Parents may be any IStorageFolder. A NetworkStorageFolder goes back through ToRequest to
        /// unwrap its server item, a GrpcStorageFolder is reused as it is, and any other folder is
        /// copied field by field. Each level recurses once, so the depth equals the number of
        /// ancestors.
        /// </summary>
        private static GrpcStorageFolder Convert(IStorageFolder inFolder)
        {
            if (inFolder == null)
                return null;
            if (inFolder is NetworkStorageFolder inNetworkFolder)
                return ToRequest(inNetworkFolder);
            if (inFolder is GrpcStorageFolder grpcStorageFolder)
                return grpcStorageFolder;

            return new GrpcStorageFolder()
            {
                GrpcConnectorId = inFolder.ConnectorId.ToString(),
                GrpcPath = inFolder.Path,
                GrpcName = inFolder.Name,
                GrpcParentFolder = Convert(inFolder.ParentFolder),
                GrpcIsRoot = inFolder.IsRoot
            };
        }
        private IStorageFolder[] FromReply(Google.Protobuf.Collections.RepeatedField<GrpcStorageFolder> inRepeatedField)
        {
            if (inRepeatedField == null)
                return null;
            if (inRepeatedField.Count == 0)
                return new IStorageFolder[0];
            IStorageFolder[] outStorageFolders = new IStorageFolder[inRepeatedField.Count];
            for (int i = 0; i < inRepeatedField.Count; i++)
            {
                // Folder messages from listing calls are wrapped directly and stamped with
                // connectorIdentifier.
                outStorageFolders[i] = new NetworkStorageFolder(connectorIdentifier, inRepeatedField[i]);
            }
            return outStorageFolders;
        }
        private static GrpcStorageFile ToRequest(NetworkStorageFile inFile)
        {
            // Gives null for a missing wrapper or server item. The thumbnail is converted only
            // when it is itself a NetworkStorageFile, because the as cast makes any other
            // thumbnail type null, which ToRequest turns into a null GrpcThumbnail.
            if (inFile == null)
                return null;
            IStorageFile serverStorageFile = inFile.ServerStorageItem;
            if (serverStorageFile == null)
                return null;
            GrpcStorageFile gSto = new GrpcStorageFile();
            gSto.GrpcConnectorId = serverStorageFile.ConnectorId.ToString();
            gSto.GrpcPath = serverStorageFile.Path;
            gSto.GrpcName = serverStorageFile.Name;
            gSto.GrpcExt = serverStorageFile.Ext;
            gSto.GrpcThumbnail = ToRequest(serverStorageFile.Thumbnail as NetworkStorageFile);
            return gSto;
        }
        private IStorageFile[] FromReply(Google.Protobuf.Collections.RepeatedField<GrpcStorageFile> inRepeatedField)
        {
            if (inRepeatedField == null)
                return null;
            if (inRepeatedField.Count == 0)
                return new IStorageFile[0];
            IStorageFile[] outStorageFiles = new IStorageFile[inRepeatedField.Count];
            for (int i = 0; i < inRepeatedField.Count; i++)
            {
                // Each file message becomes a NetworkStorageFile carrying connectorIdentifier, in
                // reply order.
                outStorageFiles[i] = new NetworkStorageFile(connectorIdentifier, inRepeatedField[i]);
            }
            return outStorageFiles;
        }
        private static void ToRequest(String[] inExtensions, Google.Protobuf.Collections.RepeatedField<String> inRepeatedField)
        {
            // A null array adds nothing. Entries are appended, so running this twice on the same
            // field would list them twice.
            if (inExtensions == null)
                return;
            for (int i = 0; i < inExtensions.Length; i++)
            {
                inRepeatedField.Add(inExtensions[i]);
            }
        }
        private static void ToRequest(FileExtType[] inExtensions, Google.Protobuf.Collections.RepeatedField<int> inRepeatedField)
        {
            if (inExtensions == null)
                return;
            for (int i = 0; i < inExtensions.Length; i++)
            {
                // Each enum value is narrowed to byte before being stored as int, so a value of 3
                // is sent as 3. The byte cast keeps only the low eight bits, so the server
                // receives values from 0 to 255.
                inRepeatedField.Add((byte)inExtensions[i]);
            }
        }
    }
}
