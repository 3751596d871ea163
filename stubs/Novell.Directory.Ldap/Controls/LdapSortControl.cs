// Stands in for Novell.Directory.Ldap.Controls.LdapSortControl and LdapSortKey (package Novell.Directory.Ldap.NETStandard,
// not served): server-side sort keys, turned into a System.DirectoryServices.Protocols SortRequestControl.
using Sdsp = System.DirectoryServices.Protocols;

namespace Novell.Directory.Ldap.Controls;

public class LdapSortKey
{
    /// <summary>Key description "[-]attribute[:matchingRule]"; a leading '-' sorts in reverse.</summary>
    public LdapSortKey(string keyDescription)
    {
        Reverse = keyDescription.StartsWith('-');
        var key = Reverse ? keyDescription[1..] : keyDescription;
        var colon = key.IndexOf(':');
        Key = colon < 0 ? key : key[..colon];
        MatchRule = colon < 0 ? null : key[(colon + 1)..];
    }

    public string Key { get; }

    public bool Reverse { get; }

    public string MatchRule { get; }
}

public class LdapSortControl
{
    private readonly LdapSortKey[] keys;

    public LdapSortControl(LdapSortKey key, bool critical)
    {
        keys = new[] { key };
        Critical = critical;
    }

    public bool Critical { get; }

    internal Sdsp.SortRequestControl ToRequestControl() =>
        new(keys.Select(k => new Sdsp.SortKey(k.Key, k.MatchRule, k.Reverse)).ToArray()) { IsCritical = Critical };
}
