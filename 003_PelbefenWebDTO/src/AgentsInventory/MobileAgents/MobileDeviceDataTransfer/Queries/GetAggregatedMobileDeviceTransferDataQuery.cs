/*
 * Query for one agent's aggregated transfer totals over a period chosen from TimePeriodEnum in the
 * shared library.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceDataTransfer.Queries;

public class GetAggregatedMobileDeviceTransferDataQuery : BaseQuery
{
    public Guid AgentId { get; set; }
    public TimePeriodEnum TimePeriod { get; set; }
}
