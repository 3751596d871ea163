/*
 * Read-only client (NewBaseReadClient) for permissions at "api/core/permissions". WithChildren
 * passes "Children" to AddWith and returns this for chaining.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.Permission;
using Pelbefen.Web.DTO.CMDB.Permission;
using Pelbefen.Web.DTO.CMDB.Permission.Queries;

namespace Pelbefen.Web.ApiClient
{
	public class PermissionClient(WebApiClient apiClient) :
		NewBaseReadClient<PermissionDto,
			GetPermissionsListQuery>(apiClient, "api/core/permissions")
	{
		public PermissionClient WithChildren()
		{
			AddWith("Children");
			return this;
		}
	}
}
