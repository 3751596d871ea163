using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Person;

namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// A task sent to a mobile device and its result.
/// </summary>
public class MobileDeviceTaskDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid AgentId { get; set; }
    public int TaskType { get; set; }
    public int Status { get; set; }
    public string? Parameters { get; set; }
    public string? Result { get; set; }
    public DateTime CreatedDate { get; set; }
    public Guid? RequestedById { get; set; }
    public PersonDto? RequestedBy { get; set; }
}
