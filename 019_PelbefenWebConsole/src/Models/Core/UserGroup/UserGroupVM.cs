/*
 * Modal form model for editing a user group. It holds the required group type and name, directory
 * links (domain controller, directory object, domain group type), a default role, billing
 * multiplier settings, managers, members and an organizational structure. Read-only properties
 * derive display strings from nested objects and give "" when an object is null. UserGroupTypes
 * builds the type choices using Localizer, so Localizer should be set before a view reads them, or
 * every label comes out empty.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.Role;
using Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.UserGroup
{
    public class UserGroupVM : ModalContentVM
    {
        public UserGroupVM() : base("UserGroups/EditableUserGroupView")
        {
        }

        /// <summary>
        /// Passed into each UserGroupTypeVM in UserGroupTypes. When null, their DisplayName values
        /// are "".
        /// </summary>
        public IStringLocalizer Localizer { get; set; }
        public Guid Id { get; set; }

        /// <summary>
        /// The enum is non-nullable, so [Required] is always satisfied, even by the default value.
        /// </summary>
        [Required]
        [Display(Name = "Group type")]
        public UserGroupType GroupType { get; set; }

        [Required]
        [Display(Name = "Name")]
        public string Name { get; set; }

        [Display(Name = "DisplayName")]
        public string DisplayName { get; set; }

        [Display(Name = "Description")]
        public string Description { get; set; }

        [Display(Name = "E-mail")]
        public string EmailAddress { get; set; }

        /// <summary>
        /// The id is what binds on post. DomainController below is the loaded object used for
        /// DomainControllerName.
        /// </summary>
        [Display(Name = "Domain Controller")]
        public Guid? DomainControllerId { get; set; }

        [Display(Name = "Service Directory Object")]
        public string DirectoryServiceObjectId { get; set; }

        [Display(Name = "Domain Controller")]
        public DomainControllerVM DomainController { get; set; }

        [Display(Name = "Domain group type")]
        public DomainGroupType? DomainGroupType { get; set; }

        [Display(Name = "Default role")]
        public Guid? DefaultRoleId { get; set; }

        [Display(Name = "Default role")]
        public RoleVM DefaultRole { get; set; }
        /// <summary>
        /// No check here links this flag to OrganizationContractBillingRateUnitMultiplierId being
        /// set.
        /// </summary>
        public bool UseWorkTimeToBillingMultiplier { get; set; }

        [Display(Name = "Work time to billing multiplier")]
        public Guid? OrganizationContractBillingRateUnitMultiplierId { get; set; }

        [Display(Name = "Disabled")]
        public bool Disabled { get; set; }

        /// <summary>
        /// Only the values are used for display. The Guid keys are ignored by MembersFormatted.
        /// </summary>
        public Dictionary<Guid, string> Members { get; set; }

        [Display(Name = "Members")]
        public string MembersFormatted
        {
            get
            {
                var members = "";
                // Joins the values with a trailing comma, in dictionary enumeration order. For
                // example, values "A" and "B" give "A,B,", and a null dictionary gives "".
                if (Members != null) foreach (var member in Members) members += member.Value + ",";
                return members;
            }
        }

        /// <summary>
        /// A plain settable string, unlike MembersFormatted, which is computed.
        /// </summary>
        [Display(Name = "Manager")]
        public string ManagersFormatted { get; set; }

        [Display(Name = "Domain Controller")]
        public string DomainControllerName
        {
            get { return DomainController == null ? "" : DomainController.Name; }
        }

        public List<UserGroupTypeVM> UserGroupTypes
        {
            get
            {
                // Builds a new list on each read, with User first and Normal second.
                return new List<UserGroupTypeVM> { new UserGroupTypeVM(UserGroupType.User, Localizer), new UserGroupTypeVM(UserGroupType.Normal, Localizer) };
            }
        }

        [Display(Name = "Managed person")]
        public Guid? ManagedByPersonId { get; set; }

        [Display(Name = "Managed group")]
        public Guid? ManagedByUserGroupId { get; set; }


        public OrganizationalStructure.OrganizationalStructureVM OrganizationalStructure { get; set; }

        [Display(Name = "Organizational structure")]
        public string OrganizationalStructureName
        {
            get
            {
                // Gives "" rather than throwing when the structure is not loaded.
                return OrganizationalStructure == null ? "" : OrganizationalStructure.Name;
            }
        }

        [Display(Name = "Organizational structure - full path")]
        public string OrganizationalStructureFullPathName
        {
            get
            {
                // Same null handling as OrganizationalStructureName, but it returns the
                // structure's FullPathName.
                return OrganizationalStructure == null ? "" : OrganizationalStructure.FullPathName;
            }
        }
    }
}
