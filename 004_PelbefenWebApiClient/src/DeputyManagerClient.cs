/*
 * Client for deputy manager records, with chainable With methods for the Manager and Deputy
 * relations and a list filtered by manager.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.DeputyManager.Commands;
using Pelbefen.Web.DTO.CMDB.DeputyManager.Queries;
using Pelbefen.Web.DTO.Core.DeputyManager;

namespace Pelbefen.Web.ApiClient
{
    public class DeputyManagerClient : NewBaseClient<DeputyManagerDto, CreateDeputyManagerCommand, UpdateDeputyManagerCommand, GetDeputyManagersListQuery>
    {
        public DeputyManagerClient(WebApiClient apiClient) : base(apiClient, "api/core/deputyManagers")
        {
        }



        public DeputyManagerClient WithManager()
        {
            AddWith("Manager");
            return this;
        }

        public DeputyManagerClient WithDeputy()
        {
            AddWith("Deputy");
            return this;
        }


        public Task<List<DeputyManagerDto>> GetAllDeputiesForManagerAsync(Guid managerId)
        {
            // ManagerId stays on the shared _queryDto after this call, so later list calls on the
            // same instance remain filtered by it.
            _queryDto.ManagerId = managerId;
            return GetAllAsync();
        }
    }
}
