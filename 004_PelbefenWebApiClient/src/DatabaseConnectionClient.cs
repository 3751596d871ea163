/*
 * Database connection client on api/Settings/DatabaseConnections, adding a lightweight list call
 * that returns DatabaseConnectionListDto items.
 */
using System.Net.Http.Json;
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Settings.DatabaseConnection;
using Pelbefen.Web.DTO.Settings.DatabaseConnection.Commands;
using Pelbefen.Web.DTO.Settings.DatabaseConnection.Queries;


namespace Pelbefen.Web.ApiClient
{
    public class DatabaseConnectionClient : NewBaseClient<DatabaseConnectionDto, CreateDatabaseConnectionCommand, UpdateDatabaseConnectionCommand, GetDatabaseConnectionListQuery>
    {
        public DatabaseConnectionClient(WebApiClient client) : base(client, "api/Settings/DatabaseConnections")
        {

        }

        public async Task<List<DatabaseConnectionListDto>> GetAllForListAsync()
        {
            // Builds the query from a fresh GetDatabaseConnectionListInlineListQuery rather than
            // _queryDto, so With entries or filters set on this client do not reach this request.
            var response = await _client.GetAsync<List<DatabaseConnectionListDto>>((_routeUri + "/GetAllForList").SetQueryParams(new GetDatabaseConnectionListInlineListQuery()));

            return response;

        }
    }
}
