/*
 * Update request for an organizational structure node, with the same members and validation as the
 * create request.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.OrganizationalStructure.Commands
{
    public class UpdateOrganizationalStructureCommand : UpdateCommand
    {
        public Guid? ParentId { get; set; }
        /// <summary>
        /// Name must be present and at most 255 characters long; Description shares the 255 limit,
        /// while IdentificationNumber has no limit.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Name { get; set; }
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Description { get; set; }
        public string IdentificationNumber { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid OrganizationId { get; set; }
        public Guid? ManagedById { get; set; }
        public Guid? ManagedByUserGroupId { get; set; }
        /// <summary>
        /// UserGroups is a plain list of group ids, and Disabled stays false when it is not sent.
        /// </summary>
        public List<Guid> UserGroups { get; set; }
        public bool Disabled { get; set; }
    }
}
