/*
 * Minimal scheduled-run log view that exposes only its id beyond the base fields.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog;

public class AgentTaskScheduledLogDto : BaseDto
{
    public Guid Id { get; set; }
}
