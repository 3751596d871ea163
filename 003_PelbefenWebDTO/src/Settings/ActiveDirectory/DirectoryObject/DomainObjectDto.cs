/*
 * Represents one directory object as a dictionary of named attribute values plus a few common
 * fields, and turns those raw values into typed data. Property<T> finds a name in Properties, or
 * maps DN to DistinguishedName, and converts the stored DomainAttributeValue by the requested
 * type. Id relies on Property<T>, picks the conversion from IdentifyingProperty.DataType and
 * renders the result as a string. The explicit interface members adapt the DTO to IDomainObject.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryObject
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Principal;

    using Pelbefen.Shared.DirectoryService;
    using Pelbefen.Shared.Domain;
    using Pelbefen.Shared.Domain.Discovery;
    using Pelbefen.Web.DTO.Common;
    using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration;

    public class DomainObjectDto : BaseDto, IDomainObject
    {
        public DirectoryServiceIdentifyingPropertyDto? IdentifyingProperty { get; set; }
        public bool CanHaveChilds { get; set; }

        /// <summary>
        /// The data types are tested in order, and a type matched by none of them falls back to the
        /// objectGUID attribute. Example: Integer32 with stored text "42" yields "42", while text
        /// that fails to parse, or a missing attribute, yields "0".
        /// </summary>
        public string? Id
        {
            get
            {
                if (IdentifyingProperty == null)
                {
                    return null;
                }

                if (IdentifyingProperty.DataType == DirectoryServiceDataType.String)
                {
                    // The "DN" test ignores case, so "dn" also returns DistinguishedName instead
                    // of a stored attribute.
                    if (IdentifyingProperty.Name.ToUpper() == "DN")
                    {
                        return this.DistinguishedName;
                    }
                    return this.Property<string>(this.IdentifyingProperty.Name);
                }

                if (IdentifyingProperty.DataType == DirectoryServiceDataType.Integer32)
                {
                    return this.Property<int>(this.IdentifyingProperty.Name).ToString();
                }

                if (IdentifyingProperty.DataType == DirectoryServiceDataType.Integer8)
                {
                    return this.Property<Integer8>(this.IdentifyingProperty.Name).ToString();
                }

                if (IdentifyingProperty.DataType == DirectoryServiceDataType.SID)
                {
                    // The null-conditional turns a missing SID attribute into a null Id instead of
                    // a call on null.
                    return this.Property<SecurityIdentifier>(this.IdentifyingProperty.Name)?.ToString();
                }

                if (IdentifyingProperty.DataType == DirectoryServiceDataType.GUID)
                {
                    // A missing attribute gives default(Guid), so this branch returns a non-null
                    // string, unlike the SID and octet branches.
                    return this.Property<Guid>(this.IdentifyingProperty.Name).ToString();
                }

                if (IdentifyingProperty.DataType == DirectoryServiceDataType.GUID_OCTETSTRING)
                {
                    // The raw bytes are fetched and converted here so that a missing attribute
                    // yields null. new Guid(byte[]) requires exactly 16 bytes.
                    var octets = this.Property<byte[]>(this.IdentifyingProperty.Name);
                    return octets == null ? null : new Guid(octets).ToString();
                }

                return this.Property<Guid>("objectGUID").ToString();
            }
        }

        public string? SID { get; set; }
        public string? Ancestor { get; set; }
        public string? DistinguishedName { get; set; }
        public string? Name { get; set; }
        public Dictionary<string, DomainAttributeValue> Properties { get; set; }

        /// <summary>
        /// The setter copies DataType and Name into a new DTO, so later changes to the source
        /// object do not reach this one.
        /// </summary>
        IDirectoryServiceIdentifyingProperty? IDomainObject.IdentifyingProperty
        {
            get { return IdentifyingProperty; }
            set
            {
                IdentifyingProperty = new DirectoryServiceIdentifyingPropertyDto
                {
                    DataType = value.DataType,
                    Name = value.Name
                };
            }
        }

        IDictionary<string, IDomainAttributeValue> IDomainObject.Properties
        {
            // A new dictionary is built on every read, so adding or removing entries in it leaves
            // Properties unchanged.
            get { return Properties.ToDictionary(x => x.Key, x => (IDomainAttributeValue)x.Value); }
        }

        /// <summary>
        /// Returns default(T) when the name is absent, when the lookup throws (for example on a
        /// null name or null Properties), or when T is none of the handled types.
        /// </summary>
        public T? Property<T>(string name = null)
        {
            DomainAttributeValue value = null;
            try
            {
                // The pseudo-name DN, in any case, is served from DistinguishedName wrapped as a
                // string value, not from Properties.
                if ((name ?? "").ToUpper() == "DN")
                {
                    value = new DomainAttributeValue { StringValue = this.DistinguishedName };
                }
                else
                {
                    this.Properties.TryGetValue(name, out value);
                }
            }
            catch
            {
                return default;
            }

            if (value == null)
            {
                return default;
            }

            // The first matching type wins. Guid and SecurityIdentifier are built from ByteValue,
            // int is parsed from StringValue, and Integer8 comes from StringValue.
            if (typeof(T) == typeof(Guid))
            {
                return (T)(object)new Guid(value.ByteValue);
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
                // A failed parse leaves result at 0, so non-numeric text reads as 0.
                int.TryParse(value.StringValue, out int result);
                // The cast through object lets a concrete value be returned as T once typeof(T) is
                // known to match.
                return (T)(object)result;
            }
            if (typeof(T) == typeof(SecurityIdentifier))
            {
                return (T)(object)new SecurityIdentifier(value.ByteValue, 0);
            }
            if (typeof(T) == typeof(Integer8))
            {
                return (T)(object)Integer8.FromDateTimeString(value.StringValue);
            }

            return default;
        }
    }
}
