/*
 * Edit modal model for one location structure node that is also used as a tree node and as a
 * dropdown tree item. Data annotations set the validation rules: the name and organization are
 * required, and the name, description, address parts and phone numbers are each capped at 255
 * characters. Related people, user groups, types and configuration groups are held both as ids and
 * as display values. A second class opens the location picker modal.
 */
using Kendo.Mvc.UI;
using Pelbefen.Web.DTO.Core.LocationStructure;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.Core.UserGroup;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Models.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.Net.Http;

namespace Pelbefen.Web.Console.Models.Core.LocationStructure
{
    public class LocationStructureVM : ModalContentVM, ITreeNode, IDropDownTreeItemModel
    {
        public Guid? Id { get; set; }

        /// <summary>
        /// Validation fails when Name is missing or longer than 255 characters.
        /// </summary>
        [Display(Name = "Name")]
        [MaxLength(255, ErrorMessage = "Name cannot contain more than 255 characters.")]
        [Required(ErrorMessage = "Name is required.")]
        public string Name { get; set; }

        [Display(Name = "Description")]
        [MaxLength(255, ErrorMessage = "Description cannot exceed 255 characters.")]
        public string Description { get; set; }

        [Display(Name = "Organization name")] public string OrganizationName { get; set; }

        /// <summary>
        /// The id and the PersonVM are separate properties, and nothing here keeps them in step.
        /// </summary>
        [Display(Name = "Managed by")] public Guid? ManagedById { get; set; }
        [Display(Name = "Managed by")] public PersonVM ManagedBy { get; set; }

        [Display(Name = "Managed by user group")]
        public Guid? ManagedByUserGroupId { get; set; }

        /// <summary>
        /// As with ManagedBy, the user group is held as both an id and a view model, which are set
        /// apart from each other.
        /// </summary>
        [Display(Name = "Managed by user group")]
        public UserGroupVM ManagedByUserGroup { get; set; }

        [Display(Name = "Parent location")] public Guid? ParentId { get; set; }

        /// <summary>
        /// Because the Guid is nullable, Required rejects a null value, so a location can't
        /// validate without an organization.
        /// </summary>
        [Required(ErrorMessage = "Organization is required.")]
        public Guid? OrganizationId { get; set; }
        [Display(Name = "Full path")] public string FullPathName { get; set; }

        [Display(Name = "City")]
        [MaxLength(255, ErrorMessage = "City cannot contain more than 255 characters.")]
        public string AddressCity { get; set; }

        [Display(Name = "Street")]
        [MaxLength(255, ErrorMessage = "Street cannot contain more than 255 characters.")]
        public string AddressStreet { get; set; }

        [Display(Name = "Zip Code")]
        [MaxLength(255, ErrorMessage = "Zip code cannot contain more than 255 characters.")]
        public string AddressZipCode { get; set; }

        [Display(Name = "Phone numbers")]
        [MaxLength(255, ErrorMessage = "Phone numbers cannot contain more than 255 characters.")]
        public string PhoneNumbers { get; set; }

        [Display(Name = "Territorial code")] public string TerritorialCode { get; set; }

        [Display(Name = "Type")]
        public Guid? LocationStructureTypeId { get; set; }

        [Display(Name = "Type")]
        public string LocationStructureTypeName { get; set; }


        [Display(Name = "Identification number")]
        public string IdentificationNumber { get; set; }

        public bool HasConfigurationOverrides { get; set; }

        /// <summary>
        /// The configuration group id and its view model are likewise set apart from each other.
        /// </summary>
        public Guid? AgentConfigurationGroupId { get; set; }
        public ConfigurationGroupVM AgentConfigurationGroup { get; set; }

        /// <summary>
        /// The parameterless constructor fixes the modal view that renders this model.
        /// </summary>
        public LocationStructureVM() : base("LocationStructures/EditableLocationStructureView")
        {
        }


        /// <summary>
        /// A node with a null Id yields an empty Id string, since a nullable Guid without a value
        /// turns into "" when converted to a string.
        /// </summary>
        public DropDownTreeItemModel GetTreeItemModel()
        {
            return new DropDownTreeItemModel { Id = Id.ToString(), Text = Name };
        }
    }

    /// <summary>
    /// The location picker modal holds no data of its own and only names the view to render.
    /// </summary>
    public class SelectLocationStructureVM : ModalContentVM
    {
        public SelectLocationStructureVM() : base("LocationStructures/SelectLocationStructure")
        {
        }
    }
}
