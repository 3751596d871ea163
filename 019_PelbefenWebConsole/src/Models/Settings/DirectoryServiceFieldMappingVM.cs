/*
 * Holds one mapping from a directory attribute to a Pelbefen field, and builds the default mapping
 * lists for Active Directory and Microsoft Graph. Both lists go through the private Map helper,
 * which stores the data type as its integer value and uses String when none is given. No default
 * sets ObjectType, so it stays 0. A directory attribute may feed several fields: managedBy appears
 * twice in the Active Directory list and displayName twice in the Graph list.
 */
using Pelbefen.Shared.DirectoryService;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    /// <summary>
    /// One mapping of a directory attribute onto a Pelbefen field ("Entity.Property", as the
    /// synchronization reads DomainField). DataType is a DirectoryServiceDataType number.
    /// </summary>
    public class DirectoryServiceFieldMappingVM
    {
        /// <summary>
        /// Stored as an int rather than the enum; Map casts the enum, so thumbnailPhoto's Binary
        /// arrives here as its number.
        /// </summary>
        [Display(Name = "Data type")]
        public int DataType { get; set; }

        /// <summary>
        /// Map never assigns this, so every default mapping carries 0.
        /// </summary>
        [Display(Name = "Object type")]
        public int ObjectType { get; set; }

        /// <summary>
        /// Attribute names are stored exactly as written in the defaults, for example
        /// "sAMAccountName" for Active Directory and "userPrincipalName" for Graph.
        /// </summary>
        [Display(Name = "Directory service field")]
        [Required]
        public string DirectoryServiceField { get; set; }

        [Display(Name = "Pelbefen field")]
        [Required]
        public string DomainField { get; set; }

        /// <summary>
        /// The optional parameter makes String the default type, so only Binary and StringArray
        /// attributes pass a type explicitly.
        /// </summary>
        private static DirectoryServiceFieldMappingVM Map(string directoryServiceField, string domainField, DirectoryServiceDataType dataType = DirectoryServiceDataType.String) => new()
        {
            DirectoryServiceField = directoryServiceField,
            DomainField = domainField,
            DataType = (int)dataType,
        };

        /// <summary>
        /// The default mappings of an Active Directory (LDAP) synchronization.
        /// </summary>
        public static List<DirectoryServiceFieldMappingVM> CreateForAD() => new()
        {
            Map("givenName", "Person.FirstName"),
            Map("sn", "Person.LastName"),
            Map("displayName", "Person.DisplayName"),
            Map("thumbnailPhoto", "Person.ThumbnailPhoto", DirectoryServiceDataType.Binary),
            Map("employeeID", "Person.IdentificationNumber"),
            Map("cn", "Contact.Name"),
            Map("mail", "Contact.EmailAddress"),
            Map("proxyAddresses", "Contact.ProxyEmailAddresses", DirectoryServiceDataType.StringArray),
            Map("mobile", "Contact.MobilePhone"),
            Map("telephoneNumber", "Contact.StationaryPhone"),
            Map("l", "Contact.AddressCity"),
            Map("streetAddress", "Contact.AddressStreet"),
            Map("postalCode", "Contact.AddressZipCode"),
            Map("sAMAccountName", "UserLogin.Username"),
            Map("manager", "OrganizationPerson.Manager"),
            Map("managedBy", "UserGroup.ManagedBy"),
            Map("managedBy", "Workstation.ManagedBy"),
        };

        /// <summary>
        /// The default mappings of a Microsoft Graph (Entra ID) user synchronization.
        /// </summary>
        public static List<DirectoryServiceFieldMappingVM> CreateForMsGraph() => new()
        {
            Map("givenName", "Person.FirstName"),
            Map("surname", "Person.LastName"),
            Map("displayName", "Person.DisplayName"),
            Map("employeeId", "Person.IdentificationNumber"),
            Map("displayName", "Contact.Name"),
            Map("mail", "Contact.EmailAddress"),
            Map("proxyAddresses", "Contact.ProxyEmailAddresses", DirectoryServiceDataType.StringArray),
            Map("mobilePhone", "Contact.MobilePhone"),
            Map("businessPhones", "Contact.StationaryPhone", DirectoryServiceDataType.StringArray),
            Map("city", "Contact.AddressCity"),
            Map("streetAddress", "Contact.AddressStreet"),
            Map("postalCode", "Contact.AddressZipCode"),
            Map("userPrincipalName", "UserLogin.Username"),
        };
    }
}
