/*
 * Lists flattened run logs. The view definition, log, scheduled execution and agent ids are all
 * nullable, so each may be left unset.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog.Queries;

public class GetAgentTaskScheduledLogInlineListQuery : BaseListQuery
{
    public Guid? ViewDefinitionId { get; set; }
    public Guid? AgentTaskScheduledLogId { get; set; }
    public Guid? AgentTaskScheduledId { get; set; }
    public Guid? AgentId { get; set; }
}
