// Stands in for Novell.Directory.Ldap.LdapAttributeSet (package Novell.Directory.Ldap.NETStandard, not served):
// an entry's attributes by name, names compared without regard to case as LDAP does.
namespace Novell.Directory.Ldap;

public class LdapAttributeSet : Dictionary<string, LdapAttribute>
{
    public LdapAttributeSet() : base(StringComparer.OrdinalIgnoreCase)
    {
    }

    public LdapAttribute GetAttribute(string attrName) => TryGetValue(attrName, out var attribute) ? attribute : null;
}
