/*
 * Maps the application's SMTP security setting one to one onto the MailKit option with the same
 * meaning.
 */
using MailKit.Security;
using Pelbefen.Shared;
using System;

namespace Pelbefen.BusinessLogic.Tools
{
    public static class SmtpSecurityOptionExtensions
    {
        public static SecureSocketOptions ToSecureSocketOptions(this SmtpSecurityOption @this)
        {
            // Any value outside the five listed, such as an undefined integer cast to the enum,
            // throws NotImplementedException.
            return @this switch
            {
                SmtpSecurityOption.Automatic => SecureSocketOptions.Auto,
				SmtpSecurityOption.None => SecureSocketOptions.None,
				SmtpSecurityOption.StartTls => SecureSocketOptions.StartTls,
				SmtpSecurityOption.StartTlsWhenAvailable => SecureSocketOptions.StartTlsWhenAvailable,
				SmtpSecurityOption.SslOnConnect => SecureSocketOptions.SslOnConnect,
                
                _ => throw new NotImplementedException()
            };
        }
    }
}
