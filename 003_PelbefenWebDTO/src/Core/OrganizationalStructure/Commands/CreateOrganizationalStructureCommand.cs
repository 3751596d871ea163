/*
 * Create request for a node in an organizational tree, validated by DataAnnotations attributes.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.OrganizationalStructure.Commands
{
    public class CreateOrganizationalStructureCommand : CreateCommand
    {
        /// <summary>
        /// A null ParentId leaves the node without a parent.
        /// </summary>
        public Guid? ParentId { get; set; }
        /// <summary>
        /// Name is required, and both Name and Description are capped at 255 characters, so a
        /// 300-character Description fails with "The Description shouldn't have more than 255
        /// characters."
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Name { get; set; }
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Description { get; set; }
        public string IdentificationNumber { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid OrganizationId { get; set; }
        /// <summary>
        /// Management can point at a person, a user group or neither, since both ids are nullable.
        /// </summary>
        public Guid? ManagedById { get; set; }
        public Guid? ManagedByUserGroupId { get; set; }
        public List<Guid> UserGroups { get; set; }
        public bool Disabled { get; set; }
    }
}
