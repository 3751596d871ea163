/*
 * Holds one configuration item with its required type and optional links to an asset, person, user
 * group, document, organization or license inventory entry. Each link is kept both as an id and as
 * a loaded model. Attribute values are kept in a dictionary keyed by string.
 */
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.AssetCIType;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.Core.UserGroup;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Models.Core.Organization;

namespace Pelbefen.Web.Console.Models.CMDB.ConfigurationItem
{
    public class ConfigurationItemVM
    {
        public Guid? Id { get; set; }
        /// <summary>
        /// The id is nullable, so an unselected type arrives as null and fails Required with the
        /// given message.
        /// </summary>
        [Display(Name ="Configuration item type")][Required(ErrorMessage = "Configuration item type is required!")]
        public Guid? CITypeId { get; set; }
        [Display(Name = "Configuration item type")] 
        public AssetCITypeVM? CIType { get; set; }
        public string? Name { get; set; }
        public string? DisplayValue { get; set; }
        public Guid? AssetId { get; set; }
        public Guid? PersonId { get; set; }
        public Guid? UserGroupId { get; set; }
        public Guid? DocumentId { get; set; }
        public Guid? OrganizationId { get; set; }
        public AssetVM? Asset { get; set; }
        public PersonVM? Person { get; set; }
        public UserGroupVM? UserGroup { get; set; }
        public DocumentVM? Document { get; set; }
        public OrganizationVM? Organization { get; set; }
        public Guid? LicenseInventoryId { get; set; }
        /// <summary>
        /// Attribute values keyed by string; keys and contents come from whoever fills the model.
        /// </summary>
        public Dictionary<string, ConfigurationItemAttributeValueVM> Values { get; set; }
    }
}
