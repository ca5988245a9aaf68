/*
 * Probes a connection with cancellation and opens a client for it.
 */
namespace GalriVo.Base.Repositories
{
    public interface IRepository
    {
        bool TryToConnect(IRepositoryConnection inConnection, System.Threading.CancellationToken inCancellationToken);
        IRepositoryClient Open(IRepositoryConnection inConnection);
    }
}
