// Stands in for Novell.Directory.Ldap.LdapConnectionOptions (package Novell.Directory.Ldap.NETStandard, not served):
// holds the server-certificate callback that LdapConnection.Connect applies.
using System.Net.Security;

namespace Novell.Directory.Ldap;

public class LdapConnectionOptions
{
    internal RemoteCertificateValidationCallback RemoteCertificateValidationCallback { get; private set; }

    public LdapConnectionOptions ConfigureRemoteCertificateValidationCallback(
        RemoteCertificateValidationCallback remoteCertificateValidationCallback)
    {
        RemoteCertificateValidationCallback = remoteCertificateValidationCallback;
        return this;
    }
}
