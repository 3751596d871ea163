/*
 * Single-item query for a scanned Windows network adapter, adding nothing to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Queries;

public class GetScanWindowsNetworkAdapterQuery : BaseQuery
{
}
