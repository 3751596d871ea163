/*
 * Carries an organizational unit's id, name, full path name and description, with no mapping
 * constructor.
 */
namespace Pelbefen.Web.DTO.CMDB.Protocol;

public class OrganizationalStructureProtocolDto
{
    public OrganizationalStructureProtocolDto()
    {
        
    }

    public Guid Id { get; set; }
    public string Name { get; set; }
    public string FullPathName { get; set; }
    public string Description { get; set; }
}
