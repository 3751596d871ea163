namespace Pelbefen.Shared.Domain.Discovery;

/// <summary>
/// Value of a directory (LDAP) attribute: a string, bytes, or an array of either.
/// </summary>
public interface IDomainAttributeValue
{
    byte[] ByteValue { get; }
    string StringValue { get; }
    string[] StringValueArray { get; }
    byte[][] ByteValueArray { get; }
}
