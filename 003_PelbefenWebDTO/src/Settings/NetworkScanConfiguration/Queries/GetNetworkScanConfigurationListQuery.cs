/*
 * Empty BaseListQuery subclass, a distinct request type for network scan configuration lists.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.NetworkScanConfiguration.Queries;

public class GetNetworkScanConfigurationListQuery : BaseListQuery
{
}
