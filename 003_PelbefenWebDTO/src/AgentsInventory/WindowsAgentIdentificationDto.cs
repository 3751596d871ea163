namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// What a Windows agent sends to identify its machine when it registers. Id is the agent's own
/// numeric id (-1 when it has none yet); PelbefenId is the id the server gave it.
/// </summary>
public class WindowsAgentIdentificationDto
{
    public int Id { get; set; }
    public Guid? PelbefenId { get; set; }
    public string AgentVersion { get; set; }
    public string ServiceTag { get; set; }
    public string NetworkName { get; set; }
    public string HddSerialNumber { get; set; }
    public string MotherBoardSerialNumber { get; set; }
    public string MacAddress { get; set; }
    public string Model { get; set; }
    public string SystemFamily { get; set; }
    public string Vendor { get; set; }
    public string IPAddress { get; set; }
    public string TeamViewerId { get; set; }
    public string DomainName { get; set; }
}
