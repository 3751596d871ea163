using System.Security.Principal;

namespace Pelbefen.Shared.Domain.Discovery;

/// <summary>
/// Typed reads of directory attributes, with the same conversions as DomainObjectDto.Property.
/// </summary>
public static class DomainObjectExtensions
{
    /// <summary>
    /// The attribute converted to T: string, string[], byte[], byte[][], int (0 when not a number),
    /// Guid and SecurityIdentifier (from the bytes), Integer8 (from the file-time text). "DN" reads
    /// the distinguished name. A missing attribute or an unhandled T gives default(T).
    /// </summary>
    public static T? Property<T>(this IDomainObject domainObject, string name = null)
    {
        if (domainObject == null)
        {
            return default;
        }

        if ((name ?? "").ToUpper() == "DN")
        {
            return typeof(T) == typeof(string) ? (T)(object)domainObject.DistinguishedName : default;
        }

        if (name == null || domainObject.Properties == null || !domainObject.Properties.TryGetValue(name, out IDomainAttributeValue value) || value == null)
        {
            return default;
        }

        if (typeof(T) == typeof(Guid))
        {
            return value.ByteValue == null ? default : (T)(object)new Guid(value.ByteValue);
        }

        if (typeof(T) == typeof(string))
        {
            return (T)(object)value.StringValue;
        }

        if (typeof(T) == typeof(string[]))
        {
            return (T)(object)value.StringValueArray;
        }

        if (typeof(T) == typeof(byte[]))
        {
            return (T)(object)value.ByteValue;
        }

        if (typeof(T) == typeof(byte[][]))
        {
            return (T)(object)value.ByteValueArray;
        }

        if (typeof(T) == typeof(int))
        {
            int.TryParse(value.StringValue, out int result);
            return (T)(object)result;
        }

        if (typeof(T) == typeof(SecurityIdentifier))
        {
            return value.ByteValue == null ? default : (T)(object)new SecurityIdentifier(value.ByteValue, 0);
        }

        if (typeof(T) == typeof(Integer8))
        {
            Integer8? integer8 = Integer8.FromDateTimeString(value.StringValue);
            return integer8.HasValue ? (T)(object)integer8.Value : default;
        }

        return default;
    }
}
