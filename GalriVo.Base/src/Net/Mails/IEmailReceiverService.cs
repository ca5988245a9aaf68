/*
 * Reads mail through a server connection with a string filter; one Get overload yields message
 * indices, the other full messages, and Delete takes such indices.
 */
using GalriVo.Core.Services;
using System.Collections.Generic;

namespace GalriVo.Base.Net.Mails
{
    public interface IEmailReceiverService : IService
    {
        bool Get(IEmailServerConnexion inConnexion, string inObjectFilter, out List<int> outMessageIndixList);
        bool Get(IEmailServerConnexion inConnexion, string inObjectFilter, out List<IEmail> outMessageList);
        bool Delete(IEmailServerConnexion inConnexion, List<int> inMessageIndixList);
    }
}
