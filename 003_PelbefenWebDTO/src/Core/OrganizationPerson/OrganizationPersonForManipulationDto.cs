/*
 * Input shape for writing an organization-person record. It has the same free-text fields as
 * OrganizationPersonDto, but OrganizationId is nullable here and there is no manager group or
 * nested DTO.
 */
namespace Pelbefen.Web.DTO.Core.OrganizationPerson
{
    public class OrganizationPersonForManipulationDto
    {
        public string JobTitle { get; set; }
        public Guid? OrganizationId { get; set; }
        public Guid? OrganizationalStructureId { get; set; }
        public Guid? LocationStructureId { get; set; }
        public Guid PersonId { get; set; }
        public Guid? ManagerId { get; set; }
        public string Department { get; set; }
        public string Location { get; set; }
        public string Company { get; set; }
        public string CostCenter { get; set; }
        public string Country { get; set; }
    }
}
