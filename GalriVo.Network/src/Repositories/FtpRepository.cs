/*
 * Creates FTP clients from FtpRepositoryConnection settings and checks whether an FTP server
 * accepts those settings. The check uses a short-lived client that is always disposed afterwards.
 */
using GalriVo.Base.Repositories;
using GalriVo.Core.Types;
using System;
using System.Threading;

namespace GalriVo.Network.Repositories
{
    public sealed class FtpRepository : IRepository
    {
        #region Methodes
        #region IRepository Members
        public bool TryToConnect(IRepositoryConnection inConnection, CancellationToken inCancellationToken)
        {
            FtpRepositoryConnection conn = inConnection as FtpRepositoryConnection;
            if (conn == null)
                return false;

            IRepositoryClient client = null;
            try
            {
                // The client constructor already connects, so an unreachable host or a refused
                // login throws here and ends up as false.
                client = Open(inConnection);

                return client.Connect(inCancellationToken);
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
            FtpRepositoryConnection conn = inConnection as FtpRepositoryConnection;
            // Any other connection type gives null instead of an exception, as in TryToConnect.
            if (conn == null)
                return null;

            return new FtpRepositoryClient(conn.Host, conn.Login, conn.Password);
        }
        #endregion IRepository Members
        #endregion Methodes
    }
}
