/*
 * Client for roles at api/core/roles. Its fluent With methods register include paths through the
 * inherited AddWith and return the same instance, so they can be chained before a read.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.Role.Commands;
using Pelbefen.Web.DTO.CMDB.Role.Queries;
using Pelbefen.Web.DTO.Core.Role;
using Pelbefen.Web.DTO.Core.Role.Commands;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class RoleClient : NewBaseClient<RoleDto, CreateRoleCommand, UpdateRoleCommand, GetRolesListQuery>
    {
        public RoleClient(WebApiClient apiClient)
            : base(apiClient, "api/core/roles")
        {

        }

        public RoleClient WithPermissions()
        {
            this.AddWith("RolePermissions");
            return this;
        }

        /// <summary>
        /// The dotted path reaches one level deeper, from each role permission to its Permission.
        /// </summary>
        public RoleClient WithPermissionPermissions()
        {
            this.AddWith("RolePermissions.Permission");
            return this;
        }

        /// <summary>
        /// Posts the command body to {route}/AssignPermissions and returns the ApiResponse task
        /// unawaited.
        /// </summary>
        public Task<ApiResponse<RoleDto>> AssignPermissions(AssignPermissionsToRoleCommand c) => this._client.PostAsync<RoleDto>($"{this._routeUri}/AssignPermissions", c);
    }
}
