/*
 * Supplies search constraints with referral following turned on; each read returns a new instance.
 */
using Novell.Directory.Ldap;


namespace Pelbefen.DevicesDiscovery.Domain.Infrastructure
{
    public static class LdapSearchConstraint
    {
        public static LdapSearchConstraints Default => new()
        {
            ReferralFollowing = true
        };
    }
}
