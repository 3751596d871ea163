/*
 * Holds one organizational structure unit for its edit modal and for tree displays, implementing
 * ITreeNode and Kendo's IDropDownTreeItemModel. A unit links to its parent through ParentId, and
 * both its managing person and managing user group appear as an id plus a view model with details.
 * A second class, SelectOrganizationalStructureVM, is a modal bound to the structure selection
 * view with no members of its own.
 */
using Kendo.Mvc;
using Kendo.Mvc.UI;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.Core.UserGroup;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.OrganizationalStructure {
    /// <summary>
    /// Organizational structure
    /// </summary>
    public class OrganizationalStructureVM : ModalContentVM, ITreeNode, IDropDownTreeItemModel {

        /// <summary>
        /// Initializes a new instance of the <see cref="OrganizationalStructureVM"/> class.
        /// </summary>
        public OrganizationalStructureVM() : base("OrganizationalStructures/OrganizationalStructureView") { }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public Guid? Id { get; set; }

        /// <summary>
        /// Initialized with null! so the compiler treats it as non-null; the Required attribute
        /// reports a value left empty by binding.
        /// </summary>
        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required.")]
        [MaxLength(255, ErrorMessage = "Name cannot contain more than 255 characters.")]
        public string Name { get; set; } = null!;

        [Display(Name = "Description")]
        [MaxLength(255, ErrorMessage = "Description cannot exceed 255 characters..")]
        public string? Description { get; set; }

        [Display(Name = "Identification number")]
        public string? IdentificationNumber { get; set; }

        /// <summary>
        /// A nullable Guid under Required, so a missing organization fails validation instead of
        /// binding to Guid.Empty.
        /// </summary>
        [Required(ErrorMessage = "Organization is required.")]
        public Guid? OrganizationId { get; set; }

        [Display(Name = "Organization name")]
        public string? OrganizationName { get; set; }

        /// <summary>
        /// A null ParentId means no parent id is set.
        /// </summary>
        [Display(Name = "Parent organizational structure")]
        public Guid? ParentId { get; set; }

        /// <summary>
        /// ManagedById is the id value, while ManagedBy carries the person's details, such as the
        /// FullName shown by the agent configuration grid.
        /// </summary>
        [Display(Name = "Managed by")]
        public Guid? ManagedById { get; set; }

        [Display(Name = "Managed by")]
        public PersonVM? ManagedBy { get; set; }

        [Display(Name = "Managed by user group")]
        public Guid? ManagedByUserGroupId { get; set; }

        /// <summary>
        /// Supplies the Name that the agent configuration grid reads through
        /// ManagedByUserGroup.Name.
        /// </summary>
        [Display(Name = "Managed by user group")]
        public UserGroupVM? ManagedByUserGroup { get; set; }

        [Display(Name = "Full path")]
        public string? FullPathName { get; set; }

        public bool HasConfigurationOverrides { get; set; }

        public Guid? AgentConfigurationGroupId { get; set; }

        /// <summary>
        /// Declared non-null through null!, while the agent configuration grid reads
        /// AgentConfigurationGroup.Name from each row.
        /// </summary>
        public ConfigurationGroupVM AgentConfigurationGroup { get; set; } = null!;

        /// <summary>
        /// UserGroups holds the ids and UserGroupsFormatted a text form, both under the same
        /// display name.
        /// </summary>
        [Display(Name = "User groups")]
        public List<Guid>? UserGroups { get; set; }

        [Display(Name = "User groups")]
        public string? UserGroupsFormatted { get; set; }

        public bool Disabled { get; set; }

        /// <summary>
        /// Gets the Kendo DropDownTree item model.
        /// </summary>
        /// <returns></returns>
        public DropDownTreeItemModel GetTreeItemModel() {
            // Id.ToString() on a null Guid? yields an empty string, so a unit without an id
            // produces a tree item whose Id is empty.
            return new DropDownTreeItemModel() {
                Id = this.Id.ToString(),
                Text = this.Name,
            };
        }
    }

    /// <summary>
    /// Select organizational structure view model to show in drop down tree view.
    /// </summary>
    /// <seealso cref="Pelbefen.Web.Console.Models.ModalContentVM" />
    public class SelectOrganizationalStructureVM : ModalContentVM {

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectOrganizationalStructureVM"/> class.
        /// </summary>
        public SelectOrganizationalStructureVM() : base("OrganizationalStructures/SelectOrganizationalStructure") { }
    }
}
