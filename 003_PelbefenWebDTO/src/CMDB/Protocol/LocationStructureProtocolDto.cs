/*
 * Carries a location node's id, name, full path name, description and territorial code; it has
 * only a parameterless constructor.
 */
namespace Pelbefen.Web.DTO.CMDB.Protocol;

public class LocationStructureProtocolDto
{
    public LocationStructureProtocolDto()
    {

    }

    public Guid Id { get; set; }
    public string Name { get; set; }
    public string FullPathName { get; set; }
    public string Description { get; set; }
    public string TerritorialCode  { get; set; }
}
