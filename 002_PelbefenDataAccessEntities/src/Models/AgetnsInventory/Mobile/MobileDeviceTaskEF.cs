using Pelbefen.DataAccess.Entities.Models.AgentsInventory;

namespace Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;

/// <summary>
/// A task sent to a mobile agent: its type and parameters, and the status and result the agent
/// reports back.
/// </summary>
public class MobileDeviceTaskEF : HorizonEntityBase
{
    public Guid AgentId { get; set; }
    public AgentEF Agent { get; set; }

    public int TaskType { get; set; }
    public int Status { get; set; }
    public string? Parameters { get; set; }
    public string? Result { get; set; }

    public DateTime CreatedDate { get; set; }

    public Guid? RequestedById { get; set; }
    public PersonEF? RequestedBy { get; set; }
}
