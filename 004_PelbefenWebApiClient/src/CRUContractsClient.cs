/*
 * Typed HTTP client for the contract endpoints under the route "api/core/CRUContracts", built on
 * NewBaseClient, which supplies the shared _client, _routeUri and _queryDto. The two list methods
 * build a query object, copy any include names already on _queryDto.With, merge the incoming
 * ASP.NET request's data-source parameters with optional page overrides, and read an optional
 * viewDefinitionId. The action methods turn a command into query-string parameters and send it by
 * POST or PATCH. Includes added to this instance stay on it for later calls.
 */
using Flurl;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Core.CRUContract;
using Pelbefen.Web.DTO.Core.CRUContract.Commands;
using Pelbefen.Web.DTO.Core.CRUContract.Queries;
using Pelbefen.Web.DTO.Core.Organization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class CRUContractsClient : NewBaseClient<CRUContractDto, CreateCRUContractCommand, UpdateCRUContractCommand, GetCRUContractListQuery>
    {
        public CRUContractsClient(WebApiClient client) : base(client, "api/core/CRUContracts")
        {
        }

        /// <summary>
        /// Adds the Changes and Parties includes and returns the same instance, so it can be
        /// chained before a fetch.
        /// </summary>
        public CRUContractsClient ForForm()
        {
            this.AddWith("Changes");
            this.AddWith("Parties");
            return this;
        }

        /// <summary>
        /// Fetches the contract grid at GetAllForGrid, with paging and filters taken from the
        /// caller's HTTP request.
        /// </summary>
        public async Task<ApiResponse<List<CRUContractInlineDto>>> GetAllForGrid(Microsoft.AspNetCore.Http.HttpRequest request, int? top = null, int? page = null, int? pageSize = null)
        {
            var query = new GetCRUContractInlineListQuery();

            // With is null when no include was ever added, so the copy is skipped.
            if (_queryDto.With != null)
            {
                _queryDto.With.ForEach(x => query.AddWith(x));
            }

            var data = request.GetDataSourceRequestAsQueryParams();

            // An explicit page replaces any page value taken from the request, e.g. page 3 gives
            // "3".
            if (page != null)
            {
                data.page = page.Value.ToString();
            }

            if (pageSize != null)
            {
                data.pageSize = pageSize.Value.ToString();
            }

            // The request's data-source parameters go on the URL first, and the query object's
            // properties are appended at the send.
            var url = (_routeUri + "/GetAllForGrid").SetQueryParams(data);

            Guid? viewDefinitionId = null;
            if (request.Query.ContainsKey("viewDefinitionId"))
            {
                // If the value is missing, empty or not a GUID, viewDefinitionId stays null, so
                // "abc" sends no view definition.
                var vdId = (string)request.Query["viewDefinitionId"] ?? "";
                if (vdId.IsGuid())
                {
                    viewDefinitionId = new Guid(vdId);
                }
            }
            query.ViewDefinitionId = viewDefinitionId;

            // HttpClient throws once its first request has started if Timeout is changed
            // afterwards; the catch then keeps the earlier timeout.
            try { this._client.httpClient.Timeout = System.TimeSpan.FromMinutes(10); } catch { }
            return await _client.GetAsync<List<CRUContractInlineDto>>(url.SetQueryParams(query).ToString());
        }

        public async Task<OrganizationInformationDto> GetPartyInformation(string vatin, string regon, string countryCode = "PL")
        {
            var query = new GetPartyInformationQuery()
            {
                Regon = regon,
                Vatin = vatin,
                CountryCode = countryCode
            };

            // The server looks up the party by tax number, REGON and country code, which defaults
            // to "PL".
            var response = await _client.GetAsync<OrganizationInformationDto>((_routeUri + "/GetPartyInformation").SetQueryParams(query));
            return response;
        }

        public async Task<PublishCRUContractDto> PublishAsync(Guid id)
        {
            var cmd = new PublishCRUContractCommand { Id = id };
            // Only the id travels, in the query string, and the body is null.
            return await _client.PostAsync<PublishCRUContractDto>((_routeUri + "/Publish").SetQueryParams(cmd), (object)null);
        }

        public async Task<PublishCRUContractDto> ForcePublishAsync(Guid id, string cruSystemNumber)
        {
            var cmd = new ForcePublishCRUContractCommand { Id = id, CRUSystemNumber = cruSystemNumber };
            // The command is sent both as query parameters and as the body.
            return await _client.PostAsync<PublishCRUContractDto>((_routeUri + "/ForcePublish").SetQueryParams(cmd), cmd);
        }

        public async Task<PublishCRUContractDto> WithdrawAsync(Guid id, string reason)
        {
            var cmd = new WithdrawCRUContractCommand { Id = id, Reason = reason };
            // The reason is sent only in the query string, with a null body.
            return await _client.PostAsync<PublishCRUContractDto>((_routeUri + "/Withdraw").SetQueryParams(cmd), (object)null);
        }

        public async Task<PublishCRUContractDto> ChangeStatusAsync(Guid id, Pelbefen.Shared.CRUContractAction action)
        {
            var cmd = new EditCRUContractOxStatusCommand { Id = id, Action = action };
            // Uses PATCH, with the action both in the query string and in the body.
            return await _client.PatchAsync<PublishCRUContractDto>((_routeUri + "/ChangeStatus").SetQueryParams(cmd), cmd);
        }

        /// <summary>
        /// Works the same way as GetAllForGrid, but is limited to one contract through ContractId
        /// and calls GetAllHistory.
        /// </summary>
        public async Task<ApiResponse<List<CRUContractHistoryInlineDto>>> GetAllHistory(Microsoft.AspNetCore.Http.HttpRequest request, Guid contractId, int? top = null, int? page = null, int? pageSize = null)
        {
            var query = new GetCRUContractHistoryInlineListQuery();
            query.ContractId = contractId;

            if (_queryDto.With != null)
            {
                _queryDto.With.ForEach(x => query.AddWith(x));
            }

            var data = request.GetDataSourceRequestAsQueryParams();

            if (page != null)
            {
                data.page = page.Value.ToString();
            }

            if (pageSize != null)
            {
                data.pageSize = pageSize.Value.ToString();
            }

            var url = (_routeUri + "/GetAllHistory").SetQueryParams(data);

            Guid? viewDefinitionId = null;
            if (request.Query.ContainsKey("viewDefinitionId"))
            {
                var vdId = (string)request.Query["viewDefinitionId"] ?? "";
                if (vdId.IsGuid())
                {
                    viewDefinitionId = new Guid(vdId);
                }
            }
            query.ViewDefinitionId = viewDefinitionId;

            // Same ten-minute timeout attempt as for the grid call.
            try { this._client.httpClient.Timeout = System.TimeSpan.FromMinutes(10); } catch { }
            return await _client.GetAsync<List<CRUContractHistoryInlineDto>>(url.SetQueryParams(query).ToString());
        }
    }
}
