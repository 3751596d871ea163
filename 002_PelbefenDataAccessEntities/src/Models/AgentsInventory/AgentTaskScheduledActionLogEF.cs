using Pelbefen.Shared.AgentsInventory;

namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory;

/// <summary>
/// Row of the AgentTaskScheduledActionLog table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class AgentTaskScheduledActionLogEF : HorizonEntityBase
{
    public AgentTaskScheduledLogEF AgentTaskScheduledLog { get; set; }
    public Guid AgentTaskScheduledLogId { get; set; }
    public AgentActionDefinitionEF AgentActionDefinition { get; set; }
    public Guid AgentActionDefinitionId { get; set; }
    public AgentTaskLogStatus Status { get; set; }
    public int DurationInMilliseconds { get; set; }
    public int? ExitCode { get; set; }
    public string StandardOutput { get; set; }
    public string ErrorOutput { get; set; }
    public string DomainName { get; set; }
    public string UserAccount { get; set; }
    public int Retries { get; set; }
    public int? MaxRetries { get; set; }
    public string LastError { get; set; }
    public string InputData { get; set; }
    public string OutputData { get; set; }
    public string QueuePayload { get; set; }
    public Guid RuntimeId { get; set; }
}
