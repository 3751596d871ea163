// Stands in for Novell.Directory.Ldap.LdapConnection (package Novell.Directory.Ldap.NETStandard, not served):
// connect, bind, search, schema and modify, handed on to System.DirectoryServices.Protocols.
using System.Net;
using System.Net.Security;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using Sdsp = System.DirectoryServices.Protocols;

namespace Novell.Directory.Ldap;

public class LdapConnection : IDisposable
{
    public const int ScopeBase = 0;
    public const int ScopeOne = 1;
    public const int ScopeSub = 2;

    private const int PageSize = 500;

    private readonly LdapConnectionOptions options;
    private LdapSearchConstraints searchConstraints = new();
    private Sdsp.LdapConnection connection;

    public LdapConnection() : this(new LdapConnectionOptions())
    {
    }

    public LdapConnection(LdapConnectionOptions options)
    {
        this.options = options ?? new LdapConnectionOptions();
    }

    public bool SecureSocketLayer { get; set; }

    public LdapConstraints Constraints
    {
        get => searchConstraints.Clone();
        set => searchConstraints = value is LdapSearchConstraints search
            ? search.Clone()
            : new LdapSearchConstraints { ReferralFollowing = value.ReferralFollowing, MaxResults = searchConstraints.MaxResults };
    }

    public LdapSearchConstraints SearchConstraints => searchConstraints.Clone();

    /// <summary>
    /// Nothing is sent here, because System.DirectoryServices.Protocols opens the socket on the
    /// first Bind or request, so an unreachable host only shows up there, where the Novell library
    /// fails in Connect itself.
    /// </summary>
    public void Connect(string host, int port)
    {
        connection?.Dispose();
        var identifier = new Sdsp.LdapDirectoryIdentifier(host, port, false, false);
        var callback = options.RemoteCertificateValidationCallback;

        if (callback != null && !RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            // OpenLDAP checks certificates itself and cannot call back into .NET: a connection whose
            // callback accepts every certificate is made without the check.
            connection = OpenLdapTls.WithoutCertificateCheck(() => new Sdsp.LdapConnection(identifier));
            connection.SessionOptions.StartNewTlsSessionContext();
        }
        else
        {
            connection = new Sdsp.LdapConnection(identifier);
            if (callback != null)
                connection.SessionOptions.VerifyServerCertificate = (c, certificate) =>
                {
                    using var chain = new X509Chain();
                    var valid = chain.Build(new X509Certificate2(certificate));
                    return callback(this, certificate, chain, valid ? SslPolicyErrors.None : SslPolicyErrors.RemoteCertificateChainErrors);
                };
        }

        connection.SessionOptions.ProtocolVersion = 3;
        connection.SessionOptions.SecureSocketLayer = SecureSocketLayer;
    }

    public void Bind(string dn, string passwd)
    {
        var ldap = Current;
        if (string.IsNullOrEmpty(dn))
        {
            ldap.AuthType = Sdsp.AuthType.Anonymous;
            ldap.Bind();
        }
        else
        {
            ldap.AuthType = Sdsp.AuthType.Basic;
            ldap.Bind(new NetworkCredential(dn, passwd));
        }
    }

    /// <summary>
    /// Every page is fetched before this returns, unlike the Novell library, whose results are read
    /// from the server as they are enumerated; the paged-results control is added by this stub and
    /// is not part of the Novell call.
    /// </summary>
    public ILdapSearchResults Search(string @base, int scope, string filter, string[] attrs, bool typesOnly,
        LdapSearchConstraints cons)
        => new LdapSearchResults(Run(@base, scope, filter, attrs, typesOnly, cons ?? searchConstraints));

    public string GetSchemaDn()
    {
        var rootDse = Run(string.Empty, ScopeBase, "(objectClass=*)", new[] { "subschemaSubentry" }, false, searchConstraints)
            .FirstOrDefault();
        return rootDse?.GetAttribute("subschemaSubentry")?.StringValue
               ?? throw new InvalidOperationException("The server names no subschema entry.");
    }

    public LdapSchema FetchSchema(string schemaDn)
    {
        var entry = Run(schemaDn, ScopeBase, "(objectClass=subschema)", new[] { "objectClasses" }, false, searchConstraints)
            .FirstOrDefault();
        return new LdapSchema(entry ?? throw new InvalidOperationException($"No schema entry at {schemaDn}."));
    }

    public void Modify(string dn, LdapModification[] mods)
    {
        var request = new Sdsp.ModifyRequest(dn, mods.Select(m =>
        {
            var modification = new Sdsp.DirectoryAttributeModification
            {
                Name = m.Attribute.Name,
                Operation = (Sdsp.DirectoryAttributeOperation)m.Op
            };
            foreach (var value in m.Attribute.ByteValueArray)
                modification.Add(value);
            return modification;
        }).ToArray());
        Current.SendRequest(request);
    }

    public void Dispose()
    {
        connection?.Dispose();
        connection = null;
    }

    private Sdsp.LdapConnection Current =>
        connection ?? throw new InvalidOperationException("Connect must be called first.");

    /// <summary>Runs a search page by page (simple paged results), optionally with one more control (e.g. sorting).</summary>
    internal List<LdapEntry> Run(string @base, int scope, string filter, string[] attrs, bool typesOnly,
        LdapSearchConstraints cons, Sdsp.DirectoryControl extraControl = null)
    {
        var ldap = Current;
        ldap.SessionOptions.ReferralChasing = cons.ReferralFollowing
            ? Sdsp.ReferralChasingOptions.All
            : Sdsp.ReferralChasingOptions.None;

        var request = new Sdsp.SearchRequest(@base, string.IsNullOrEmpty(filter) ? "(objectClass=*)" : filter,
            (Sdsp.SearchScope)scope, attrs)
        {
            TypesOnly = typesOnly,
            SizeLimit = Math.Max(cons.MaxResults, 0)
        };
        if (extraControl != null)
            request.Controls.Add(extraControl);
        var page = new Sdsp.PageResultRequestControl(PageSize) { IsCritical = false };
        request.Controls.Add(page);

        var entries = new List<LdapEntry>();
        while (true)
        {
            Sdsp.SearchResponse response;
            var limitReached = false;
            try
            {
                response = (Sdsp.SearchResponse)ldap.SendRequest(request);
            }
            catch (Sdsp.DirectoryOperationException e) when (e.Response is Sdsp.SearchResponse partial &&
                                                             partial.ResultCode == Sdsp.ResultCode.SizeLimitExceeded)
            {
                response = partial;
                limitReached = true;
            }

            foreach (Sdsp.SearchResultEntry entry in response.Entries)
            {
                entries.Add(new LdapEntry(entry));
                // Reaching MaxResults just ends the list here, where the Novell library throws an
                // LdapException for the exceeded size limit.
                if (cons.MaxResults > 0 && entries.Count >= cons.MaxResults)
                    return entries;
            }

            var cookie = response.Controls.OfType<Sdsp.PageResultResponseControl>().FirstOrDefault()?.Cookie;
            if (limitReached || cookie == null || cookie.Length == 0)
                return entries;
            page.Cookie = cookie;
        }
    }
}
