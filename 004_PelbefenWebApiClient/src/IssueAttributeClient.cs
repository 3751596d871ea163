/*
 * Specializes the attribute definition client for issue attributes on
 * api/core/AttributeDefinitions. The list overrides forward zero for both integer arguments of the
 * base overloads. Creation forces Module and BusinessObject to zero. A form id filter and a lookup
 * by system code are added on top.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class IssueAttributeClient : AttributeDefinitionClient<GetAttributeDefinitionListQuery>
    {
        public IssueAttributeClient(WebApiClient apiClient) : base(apiClient, "api/core/AttributeDefinitions")
        {
        }

        public override Task<List<AttributeDefinitionDto>> GetAllAsync()
        {
            return this.GetAllAsync(0, 0);
        }

        public override Task<ApiResponse<List<AttributeDefinitionDto>>> GetAllAsync(HttpRequest request)
        {
            return this.GetAllAsync(request, 0, 0);
        }

        public Task<List<AttributeDefinitionDto>> GetAllAsync(Guid? formId)
        {
            // A null formId clears any form filter already on the shared query object before the
            // list is fetched.
            this._queryDto.FormId = formId;
            return this.GetAllAsync(0, 0);
        }

        public override async Task<ApiResponse<AttributeDefinitionDto>> CreateAsync(CreateAttributeDefinitionCommand o)
        {
            // Overwrites the caller's command in place, so the passed object keeps the zero values
            // after the call.
            o.Module = 0;
            o.BusinessObject = 0;
            return await base.CreateAsync(o);
        }

        public async Task< ApiResponse<AttributeDefinitionDto>> GetAttributeBySystemCode(Guid systemCode)
        {
            var query = new GetAttributeBySystemCodeQuery() { SystemCode = systemCode };
            // Builds the URL from the route plus an action segment, then appends SystemCode from
            // the query object.
            var url = this._routeUri + "/GetAttributeBySystemCode";
            return await this._client.GetAsync<AttributeDefinitionDto>(url.SetQueryParams(query).ToString());
        }

        public IssueAttributeClient WithDictionaryDefinition()
        {
            // Records the DictionaryDefinition name through AddWith and returns this, so the call
            // can be chained before a fetch.
            AddWith(nameof(AttributeDefinitionDto.DictionaryDefinition));
            return this;
        }
    }
}
