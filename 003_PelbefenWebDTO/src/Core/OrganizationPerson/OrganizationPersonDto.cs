/*
 * Read model for a person's membership in an organization. It holds free-text job and place
 * fields, optional links to organizational and location structures, a manager or manager group,
 * and the related DTOs for each.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.LocationStructure;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.UserGroup;

namespace Pelbefen.Web.DTO.Core.OrganizationPerson
{
    public class OrganizationPersonDto : BaseDto
    {
        public Guid Id { get; set; }
        public Guid OrganizationId { get; set; }
        public Guid PersonId { get; set; }
        public string JobTitle { get; set; }
        public string Department { get; set; }
        public string Location { get; set; }
        public string Company { get; set; }
        public string CostCenter { get; set; }
        public string Country { get; set; }
        /// <summary>
        /// Each optional id below has a matching object further down; OrganizationId and PersonId,
        /// by contrast, are non-nullable.
        /// </summary>
        public Guid? LocationStructureId { get; set; }
        public Guid? OrganizationalStructureId { get; set; }
        public Guid? ManagerId { get; set; }
        /// <summary>
        /// The manager is held as a person id and a separate user group id, and each can be set on
        /// its own.
        /// </summary>
        public Guid? ManagerGroupId { get; set; }
        public OrganizationDto Organization { get; set; }
        public OrganizationalStructureDto OrganizationalStructure { get; set; }
        public LocationStructureDto LocationStructure { get; set; }
        public PersonDto Person { get; set; }
        public PersonDto Manager { get; set; }
        public UserGroupDto ManagerGroup { get; set; }
    }
}
