// Stands in for Novell.Directory.Ldap.LdapConstraints and LdapSearchConstraints (package Novell.Directory.Ldap.NETStandard,
// not served): referral following and the result limit that LdapConnection applies to its searches.
namespace Novell.Directory.Ldap;

public class LdapConstraints
{
    public bool ReferralFollowing { get; set; }
}

public class LdapSearchConstraints : LdapConstraints
{
    /// <summary>Most entries a search returns; 0 means no limit. Novell's default is 1000.</summary>
    public int MaxResults { get; set; } = 1000;

    internal LdapSearchConstraints Clone() => (LdapSearchConstraints)MemberwiseClone();
}
