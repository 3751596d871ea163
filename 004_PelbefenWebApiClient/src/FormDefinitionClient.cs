/*
 * Wraps the form definition HTTP endpoints under api/core/FormDefinitions. It builds URLs from the
 * route held by the read-only base client and sends them through the shared WebApiClient. Several
 * list methods write filter values into the inherited query object and then call the base listing,
 * so each filter has to be set before the base call reads it. Other lookups append a named path
 * segment and serialize their own query object into the query string. Cloning is exposed through
 * ICloneApiClient, and its result is tagged as a create action.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.Core.DocumentFormDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition.Commands;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class FormDefinitionClient : NewBaseReadClient<FormDefinitionDto, GetFormDefinitionListQuery>, ICloneApiClient
    {
        public FormDefinitionClient(WebApiClient apiClient) : base(apiClient, "api/core/FormDefinitions")
        {

        }

        /// <summary>
        /// Adds the DocumentFormDefinition property name through AddWith and returns the same
        /// instance, so it can be chained before a fetch call.
        /// </summary>
        public FormDefinitionClient WithDocumentFormDefinition()
        {
            AddWith(nameof(FormDefinitionDto.DocumentFormDefinition));
            return this;
        }

        public virtual async Task<List<FormDefinitionDto>> GetAllForkflowFormsAsync(HttpRequest request)
        {
            // Sets the workflow-form filter on the shared query object, then casts the base
            // ApiResponse to a plain list.
            _queryDto.IsWorkflowForm = true;
            return (List<FormDefinitionDto>)await base.GetAllAsync(request);
        }

        public virtual async Task<ApiResponse<List<FormDefinitionDto>>> GetAllAsync(HttpRequest request, int? module, int? buisnessObject)
        {
            // Both values are assigned even when null, so passing null clears a module or business
            // object filter that was set earlier on this instance.
            _queryDto.Module = module;
            _queryDto.BusinessObject = buisnessObject;
            return await GetAllAsync(request);
        }
        public virtual async Task<List<FormDefinitionDto>> GetAllByTypeAsync(FormDefinitionType type)
        {
            // Stores the enum as its integer value; unlike the other list methods, this one skips
            // the base listing and serializes the whole query object straight onto the route.
            _queryDto.FormDefinitionType = (int)type;
            return await this._client.GetAsync<List<FormDefinitionDto>>(_routeUri.SetQueryParams(_queryDto).ToString());
        }

        public Task<ApiResponse<List<FormDefinitionDto>>> GetAllIssueFormDefinition(GetIssueFormDefinitionListQuery q)
        {
            return _client.GetAsync<List<FormDefinitionDto>>(_routeUri.AppendPathSegment("GetAllIssueFormDefinition").SetQueryParams(q).ToString());

        }

        public Task<ApiResponse<int>> GetFormAttributeAlignmentType(Guid id)
        {
            // The id is sent as the formDefinitionId query parameter, and the server answers with
            // the alignment type as a bare int.
            return _client.GetAsync<int>(_routeUri.AppendPathSegment("GetFormAttributeAlignmentType").SetQueryParam("formDefinitionId", id).ToString());

        }

        public Task<ApiResponse<List<DocumentFormDefinitionDto>>> GetAllDocumentFormDefinition(GetDocumentFormDefinitionListQuery q)
        {
            return _client.GetAsync<List<DocumentFormDefinitionDto>>(_routeUri.AppendPathSegment("GetAllDocumentFormDefinition").SetQueryParams(q).ToString());

        }

        public Task<ApiResponse<List<FormDefinitionDto>>> GetAssetCIFormDefinition(GetAssetCIFormDefinitionListQuery q)
        {
            return _client.GetAsync<List<FormDefinitionDto>>(_routeUri.AppendPathSegment("GetAllAssetCIFormDefinition").SetQueryParams(q).ToString());

        }

        public Task<ApiResponse<List<FormDefinitionDto>>> GetProductFormDefinition(GetProductFormDefinitionListQuery q)
        {
            return _client.GetAsync<List<FormDefinitionDto>>(_routeUri.AppendPathSegment("GetAllProductFormDefinition").SetQueryParams(q).ToString());

        }        
        public Task<ApiResponse<FormDefinitionDto>> UpdateAttributes(UpdateFormAttributesCommand c)
        {
            return _client.PostAsync<FormDefinitionDto>(_routeUri + "/UpdateAttributes", c);
        }

        /// <summary>
        /// Returns only the HTTP status of the delete, not an ApiResponse, so callers must check
        /// the code themselves.
        /// </summary>
        public async Task<HttpStatusCode> RemoveAttribute(Guid formAttributeId)
        {
            var r = await this._client.DeleteAsync($"{this._routeUri}/RemoveAttribute/{formAttributeId}");
            return r.StatusCode;
        }

        public Task<ApiResponse<List<FormDefinitionDto>>> GetCIRelationFormDefinition(GetCIRelationFormDefinitionListQuery q)
        {
            return _client.GetAsync<List<FormDefinitionDto>>(_routeUri.AppendPathSegment("GetCIRelationFormDefinition").SetQueryParams(q).ToString());
        }        
        
        public Task<ApiResponse<List<FormDefinitionDto>>> GetForIssueCategorySystemCode(GetForIssueCategorySystemCodeListQuery q)
        {
            return _client.GetAsync<List<FormDefinitionDto>>(_routeUri.AppendPathSegment("GetForIssueCategorySystemCode").SetQueryParams(q).ToString());
        }

        public virtual async Task<ApiResponse<Guid>> CloneAsync(CloneCommand o)
        {
            // The cloned object's id goes in the path while the full command is also posted as the
            // body; the response is then marked as a create action.
            var c = await this._client.PostAsync<Guid>($"{this._routeUri}/Clone/{o.ClonedObjectId}", o);
            c.ActionType = ApiActionType.Create;
            return c;
        }

    }
}
