using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;

namespace Pelbefen.Domain.Entities.AgentsInventory.Mobile;

/// <summary>
/// A task queued for a mobile agent; TaskType and Status hold MobileDeviceTaskType and
/// MobileDeviceTaskStatus values, and Parameters and Result are JSON.
/// </summary>
public class MobileDeviceTask : BaseModel
{
    public MobileDeviceTask()
    {
        Id = Guid.NewGuid();
    }

    public Guid AgentId { get; set; }
    public Agent Agent { get; set; }
    public int TaskType { get; set; }
    public int Status { get; set; }
    public string Parameters { get; set; }
    public string Result { get; set; }
    public DateTime CreatedDate { get; set; }
    public Guid? RequestedById { get; set; }
    public Person RequestedBy { get; set; }
}
