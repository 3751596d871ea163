// Stands in for Novell.Directory.Ldap.LdapModification (package Novell.Directory.Ldap.NETStandard, not served):
// one change that LdapConnection.Modify sends; Op carries the LDAP operation number (add = 0).
namespace Novell.Directory.Ldap;

public class LdapModification
{
    public const int Add = 0;

    public LdapModification(int op, LdapAttribute attr)
    {
        Op = op;
        Attribute = attr;
    }

    public int Op { get; }

    public LdapAttribute Attribute { get; }
}
