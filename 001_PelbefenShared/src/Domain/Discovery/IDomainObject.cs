namespace Pelbefen.Shared.Domain.Discovery;

/// <summary>
/// Object read from a directory (LDAP / Active Directory).
/// </summary>
public interface IDomainObject
{
    /// <summary>
    /// Value of the identifying property as text.
    /// </summary>
    string Id { get; }
    string Name { get; }
    string DistinguishedName { get; }
    string SID { get; }
    /// <summary>
    /// Distinguished name of the containing object.
    /// </summary>
    string Ancestor { get; }
    bool CanHaveChilds { get; }
    IDirectoryServiceIdentifyingProperty IdentifyingProperty { get; set; }
    IDictionary<string, IDomainAttributeValue> Properties { get; }
}
