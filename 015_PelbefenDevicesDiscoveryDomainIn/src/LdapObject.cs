/*
 * Wraps one LDAP entry and reads its attributes on demand through Property, which converts a value
 * to the requested type and returns the type's default when the attribute is absent. Subclasses
 * expose named attributes through that same method. Initialize must run before any member is read,
 * since everything goes through the stored entry. The identifier seen through IDomainObject is
 * chosen by IdentifyingProperty and falls back to objectGUID. Ancestor gives the parent DN that
 * LdapNode uses to build trees.
 */
using Pelbefen.Shared.Domain;
using Pelbefen.Shared.Domain.Discovery;
using Pelbefen.Shared.DirectoryService;
using Novell.Directory.Ldap;
using System.Runtime.CompilerServices;
using System.Security.Principal;


namespace Pelbefen.DevicesDiscovery.Domain.Infrastructure
{
    public class LdapObject : IDomainObject
    {
        public static string[] DefaultProperties = new[] { "objectGUID", "name", "objectSid" };

        private LdapEntry entry;

        public void Initialize(LdapEntry entry) => this.entry = entry;

        /// <summary>
        /// With no name given, the caller's member name is used, so Name reads the attribute called
        /// Name.
        /// </summary>
        public T Property<T>([CallerMemberName] string name = null)
        {
            LdapAttribute attribute = null;

            try
            {
                // Dn is not a stored attribute, so a synthetic one is built from the entry's DN;
                // the match ignores case.
                if ((name ?? "").ToUpper() == "Dn".ToUpper())
                {
                    attribute = new LdapAttribute("Dn", entry.Dn);
                }
                else
                {
                    var attributes = entry.GetAttributeSet();
                    // Presence is checked ignoring case, but the lookup then uses name as given;
                    // if that finds nothing, the method returns default.
                    if (attributes.Any(x => x.Key.ToLower() == name?.ToLower()))
                        attribute = attributes.GetAttribute(name);
                    else
                        return default;
                }
            }
            catch
            {
                // Any failure while locating the attribute, including an entry that was never
                // initialized, returns default instead of throwing.
                return default;
            }

            if (attribute == null)
                return default;

            // The conversions below run outside the try, so their exceptions reach the caller; new
            // Guid needs exactly 16 bytes.
            if (typeof(T) == typeof(Guid))
                return (T)(object)new Guid(attribute.ByteValue);

            if (typeof(T) == typeof(string))
                return (T)(object)attribute.StringValue;

            if (typeof(T) == typeof(string[]))
                return (T)(object)attribute.StringValueArray;

            if (typeof(T) == typeof(byte[]))
                return (T)(object)attribute.ByteValue;

            if (typeof(T) == typeof(byte[][]))
                return (T)(object)attribute.ByteValueArray;

            if (typeof(T) == typeof(int))
            {
                // A value that isn't an integer, such as an empty string, yields 0.
                int.TryParse(attribute.StringValue, out var out_int);
                return (T)(object)out_int;
            }

            if (typeof(T) == typeof(SecurityIdentifier))
                return (T)(object)new SecurityIdentifier(attribute.ByteValue, 0);

            if (typeof(T) == typeof(Integer8))
                return (T)(object)Integer8.FromDateTimeString(attribute.StringValue);

            // Any other T, such as bool or long, gives default.
            return default;
        }

        public bool CanHaveChilds => !(this is LdapUser) && !(this is LdapWorkstation);

        public string DistinguishedName => entry.Dn;

        public string Name => Property<string>();

        public DirectoryServiceIdentifyingProperty IdentifyingProperty { get; set; }

        /// <summary>
        /// Picks the identifier by IdentifyingProperty.DataType. For example, name sAMAccountName
        /// with type String reads that attribute as text. A data type that matches no branch falls
        /// back to the objectGUID value, and with no IdentifyingProperty the Id is null.
        /// </summary>
        public object Id
        {
            get
            {
                if (IdentifyingProperty == null)
                    return null;

                if (IdentifyingProperty.DataType == DirectoryServiceDataType.String)
                {
                    if (IdentifyingProperty.Name.ToUpper() == "Dn".ToUpper())
                        return DistinguishedName;
                    return Property<string>(IdentifyingProperty.Name);
                }
                if (IdentifyingProperty.DataType == DirectoryServiceDataType.Number)
                    return Property<int>(IdentifyingProperty.Name);
                if (IdentifyingProperty.DataType == DirectoryServiceDataType.LargeInteger)
                    return Property<Integer8>(IdentifyingProperty.Name);
                if (IdentifyingProperty.DataType == DirectoryServiceDataType.Sid)
                    return Property<SecurityIdentifier>(IdentifyingProperty.Name);
                if (IdentifyingProperty.DataType == DirectoryServiceDataType.Guid)
                    return Property<Guid>(IdentifyingProperty.Name);
                if (IdentifyingProperty.DataType == DirectoryServiceDataType.Binary)
                    return Property<byte[]>(IdentifyingProperty.Name);

                return Property<Guid>("objectGUID");

            }
        }

        // objectSid is binary (revision, sub-authority count, 48-bit big-endian authority, then
        // 32-bit little-endian sub-authorities); it is written out as S-1-5-21-... here because
        // SecurityIdentifier works on Windows only.
        public string SID => Property<byte[]>("objectSid") is byte[] b && b.Length >= 8
            ? $"S-{b[0]}-{b.Skip(2).Take(6).Aggregate(0L, (a, x) => (a << 8) | x)}" + string.Concat(Enumerable.Range(0, Math.Min((int)b[1], (b.Length - 8) / 4)).Select(i => "-" + BitConverter.ToUInt32(b, 8 + 4 * i)))
            : null;

        /// <summary>
        /// Keeps only StringValue for each attribute name, so a multi-valued attribute is reduced
        /// to one value.
        /// </summary>
        public Dictionary<string, string> Properties => entry.GetAttributeSet().ToArray()
            .Select(o => o.Value).ToDictionary(k => k.Name, v => v.StringValue);
        public string Ancestor
        {
            get
            {
                // Escaped commas are masked with a two-character placeholder of the same length,
                // so indices stay valid. For example, CN=Doe\, Ann,OU=Staff,DC=corp gives
                // OU=Staff,DC=corp, and a DN without any comma gives null.
                var cIdx = DistinguishedName.Replace("\\,", "xx").IndexOf(',');
                if (cIdx != -1)
                    return DistinguishedName.Substring(cIdx + 1).Trim();
                else
                    return null;
            }
        }
        /// <summary>
        /// Turns whichever typed Id was chosen into text; a Guid, for example, becomes its standard
        /// string form.
        /// </summary>
        string IDomainObject.Id { get => Id?.ToString(); }

        /// <summary>
        /// The setter copies Name and DataType into a new object, so later changes to the caller's
        /// instance don't affect this one.
        /// </summary>
        IDirectoryServiceIdentifyingProperty IDomainObject.IdentifyingProperty { get => IdentifyingProperty; set => IdentifyingProperty = new DirectoryServiceIdentifyingProperty { DataType = value.DataType, Name = value.Name }; }

        /// <summary>
        /// Unlike Properties, this keeps every value form of each attribute, keyed by the attribute
        /// set's own keys.
        /// </summary>
        IDictionary<string, IDomainAttributeValue> IDomainObject.Properties
            => entry.GetAttributeSet().ToArray()
                .ToDictionary(k => k.Key, v => (IDomainAttributeValue)new DomainAttributeValue()
                {
                    ByteValue = v.Value.ByteValue,
                    StringValue = v.Value.StringValue,
                    StringValueArray = v.Value.StringValueArray,
                    ByteValueArray = v.Value.ByteValueArray
                });

        /// <summary>
        /// The concrete holder for IdentifyingProperty; its DataType selects the conversion that Id
        /// uses.
        /// </summary>
        public class DirectoryServiceIdentifyingProperty : IDirectoryServiceIdentifyingProperty
        {
            public string Name { get; set; }
            public DirectoryServiceDataType DataType { get; set; }
        }
    }
}
