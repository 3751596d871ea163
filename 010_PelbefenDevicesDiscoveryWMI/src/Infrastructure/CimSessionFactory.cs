/*
 * Builds CIM sessions for WMI queries. The local session uses DCOM with a 30-second timeout. The
 * remote session uses DCOM with impersonation and an empty credential domain, and the domain
 * session uses WS-Management. Both remote paths copy the plain password into a SecureString before
 * wrapping it in a CimCredential.
 */
using Microsoft.Management.Infrastructure;
using Microsoft.Management.Infrastructure.Options;

using System;
using System.Security;

namespace Pelbefen.DevicesDiscovery.WMI.Infrastructure
{
    public static class CimSessionFactory
    {
        public static CimSession CreateLocalSession()
        {
            return CimSession.Create("localhost", new DComSessionOptions { Timeout = TimeSpan.FromSeconds(30) });
        }

        public static CimSession CreateRemoteSession(string host, string userName, string password)
        {
            var ssPassword = CreateSecureString(password);
            // The domain argument is an empty string here; the domain variant below passes its
            // caller's value instead.
            var credential = new CimCredential(PasswordAuthenticationMechanism.Default, "", userName, ssPassword);
            var dcomOptions = new DComSessionOptions
            {
                Impersonation = ImpersonationType.Impersonate
            };
            dcomOptions.AddDestinationCredentials(credential);
            return CimSession.Create(host, dcomOptions);
        }

        public static CimSession CreateRemoteDomainSession(string host, string domain, string userName, string password)
        {
            var ssPassword = CreateSecureString(password);
            var credential = new CimCredential(PasswordAuthenticationMechanism.Default, domain, userName, ssPassword);
            var remoteWsManOptions = new WSManSessionOptions();
            remoteWsManOptions.AddDestinationCredentials(credential);

            return CimSession.Create(host, remoteWsManOptions);
        }

        private static SecureString CreateSecureString(string password)
        {
            var ssPassword = new SecureString();
            // Copies each character in order; an empty password gives an empty SecureString, and a
            // null one throws when the loop starts.
            foreach (var c in password)
                ssPassword.AppendChar(c);
            return ssPassword;
        }
    }
}
