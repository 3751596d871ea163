using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// An agent as one entry of a pick list.
/// </summary>
public class AgentListInlineDto : BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string NetworkName { get; set; }
    public string LastIP { get; set; }
}
