/*
 * Binds the generic create, update and list client to the data source synchronization config
 * endpoint under api/cmdb. All request behavior comes from the base class, and the route is its
 * only addition.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.CMDB.DataSource;
using Pelbefen.Web.DTO.CMDB.DataSource.Commands;
using Pelbefen.Web.DTO.CMDB.DataSource.Queries;

namespace Pelbefen.Web.ApiClient
{
    public class DataSourceSynchronizationConfigClient : NewBaseClient<DataSourceSynchronizationConfigDto, CreateDataSourceSynchronizationConfigCommand, UpdateDataSourceSynchronizationConfigCommand, GetDataSourceSynchronizationConfigListQuery>
    {
        public DataSourceSynchronizationConfigClient(WebApiClient client) : base(client, "api/cmdb/DataSourceSynchronizationConfig")
        {
        }
    }    
}
