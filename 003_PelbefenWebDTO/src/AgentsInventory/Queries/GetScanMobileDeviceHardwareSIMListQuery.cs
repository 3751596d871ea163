/*
 * List query for SIM hardware scan entries in which both the agent id and the scan id are
 * nullable.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.Queries;

public class GetScanMobileDeviceHardwareSIMListQuery : BaseListQuery
{
    public Guid? AgentId { get; set; }
    public Guid? ScanId { get; set; }

    public GetScanMobileDeviceHardwareSIMListQuery() : base()
    {

    }
}
