/*
 * Creates gRPC repository clients from NetworkRepositoryConnection settings and checks a server by
 * asking for its identifier, which it records on the connection.
 */
using GalriVo.Base.Repositories;
using System;
using System.Threading;

namespace GalriVo.Network.Repositories
{
    public sealed class NetworkRepository : IRepository
    {
        #region Methodes
        #region IRepository Members
        public bool TryToConnect(IRepositoryConnection inConnection, CancellationToken inCancellationToken)
        {
            NetworkRepositoryConnection conn = inConnection as NetworkRepositoryConnection;
            if (conn == null)
                return false;

            NetworkRepositoryClient client = null;

            try
            {
                client = new NetworkRepositoryClient(conn.Host, conn.Port, conn.UseHttps);

                // GetServerIdentifier turns any call or parsing failure into Guid.Empty, so an
                // empty identifier means the server could not be reached or identified.
                Guid serverIdentifier = client.GetServerIdentifier(inCancellationToken);

                if (serverIdentifier == Guid.Empty)
                    return false;

                // This changes the caller's connection object, and only when the probe succeeded.
                conn.ConnectorIdentifier = serverIdentifier;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (client != null)
                    client.Dispose();
            }
        }

        public IRepositoryClient Open(IRepositoryConnection inConnection)
        {
            NetworkRepositoryConnection conn = inConnection as NetworkRepositoryConnection;
            if (conn == null)
                return null;

            // Host resolution happens in the constructor, so an unknown host throws from Open
            // instead of returning null.
            return new NetworkRepositoryClient(conn.Host, conn.Port, conn.UseHttps);
        }
        #endregion IRepository Members
        #endregion Methodes
    }
}
