/*
 * Editable mail server settings: host and optional port for POP3 receiving and SMTP sending, plus
 * a network credential flag with login and password.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.Options;
using GalriVo.Base.Types;

namespace GalriVo.Base.Net.Mails
{
    public interface IEmailServerConnexion : IEditable
    {
        string Pop3 { get; set; }
        int? Pop3Port { get; set; }
        string Smtp { get; set; }
        int? SmtpPort { get; set; }
        bool UseNetworkCredential { get; set; }
        string Login { get; set; }
        string Password { get; set; }
    }
}
