/*
 * List query for the apps found by one scan. ScanId is a non-nullable Guid, AgentId may be null,
 * plus a search phrase.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.Queries;

public class GetScanMobileDeviceAppListQuery : BaseListQuery
{
    public Guid ScanId { get; set; }
    public Guid? AgentId { get; set; }
    public string SearchPhrase { get; set; }

    public GetScanMobileDeviceAppListQuery() : base()
    {

    }
}
