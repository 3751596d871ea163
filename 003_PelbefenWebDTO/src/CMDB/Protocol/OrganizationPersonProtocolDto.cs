/*
 * Places a person within an organization through a job title, department, location, cost center
 * and company as plain strings, plus nested organization, organizational structure, location
 * structure and manager objects. It has only a parameterless constructor and no mapping logic.
 */
namespace Pelbefen.Web.DTO.CMDB.Protocol;

public class OrganizationPersonProtocolDto
{
    public OrganizationPersonProtocolDto()
    {

    }

    public Guid Id { get; set; }
    public string JobTitle { get; set; }
    public string Department { get; set; }
    public string Location { get; set; }
    public OrganizationProtocolDto Organization { get; set; }
    public OrganizationalStructureProtocolDto OrganizationalStructure { get; set; }
    public LocationStructureProtocolDto LocationStructure { get; set; }
    public BasePersonProtocolDto Manager { get; set; }

    public string CostCenter { get; set; }
    public string Company { get; set; }
}
