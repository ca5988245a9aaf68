/*
 * Sends one email through a given server connection, reporting success as bool.
 */
using GalriVo.Core.Services;

namespace GalriVo.Base.Net.Mails
{
    public interface IEmailSenderService : IService
    {
        bool Send(IEmailServerConnexion inConnexion, IEmail inMail);
    }
}
