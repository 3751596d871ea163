/*
 * Opens and authenticates an LDAP connection in one call: it connects to the host and port, sets
 * referral-following search constraints, then binds with the given login and password.
 */
using Novell.Directory.Ldap;

namespace Pelbefen.DevicesDiscovery.Domain.Infrastructure
{
    public static class LdapConnectionFactory
    {
        public static LdapConnection CreateDefault(string host, int port, string login, string password, bool ssl = false,
            bool ignoreCertificateErrors = false)
        {
            // A port of 0 is treated as unset and replaced with 389.
            if (port == 0) port = 389;


            var cns = new LdapConnectionOptions();
            if (ignoreCertificateErrors)
                cns.ConfigureRemoteCertificateValidationCallback((c, k, u, v) => { return true; });


            LdapConnection connection =
                new LdapConnection(cns) { SecureSocketLayer = ssl };
                connection.Connect(host, port);
            // Constraints are set before Bind, so the connection already follows referrals once it
            // is bound.
            connection.Constraints = LdapSearchConstraint.Default;           
            // A failed bind throws out of this method, and the caller receives no connection.
            connection.Bind(login, password);
            return connection;
        }

    }
}
