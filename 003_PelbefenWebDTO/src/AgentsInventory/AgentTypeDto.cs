using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// Kind of agent (Windows, Android, ...); SystemCode marks the built-in types.
/// </summary>
public class AgentTypeDto : BaseDto
{
    public Guid Id { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    public Guid? SystemCode { get; set; }
}
