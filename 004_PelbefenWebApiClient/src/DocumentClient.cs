/*
 * Client for document records under "api/core/documents", built on the shared NewBaseClient
 * create, read and update flow. Related data is requested by name through AddWith: the constructor
 * always asks for AttributeValues, each With... method adds one name and returns the same instance
 * for chaining, and the read overrides add their own fixed sets. Filter methods write ids onto the
 * inherited _queryDto before calling the base list read. Grid, list and report reads forward the
 * paging and sorting fields of an incoming form post, plus a query object turned into query-string
 * parameters.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.Document.Commands;
using Pelbefen.Web.DTO.Core.Document.Queries;
using Pelbefen.Web.DTO.Core.DocumentRelation.Commands;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;
using Pelbefen.Web.DTO.Reports.ReportData.Queries.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class DocumentClient : NewBaseClient<DocumentDto, CreateDocumentCommand, UpdateDocumentCommand, GetDocumentListQuery>
    {
        /// <summary>
        /// The route is given once here, and every custom endpoint below is _routeUri plus a
        /// segment, such as "/AssignDocuments".
        /// </summary>
        public DocumentClient(WebApiClient client) : base(client, "api/core/documents")
        {
            // Because this runs in the constructor, AttributeValues is registered on each instance
            // before any With... call or read.
            AddWith($"{nameof(DocumentDto.AttributeValues)}");
        }

        public DocumentClient WithDocuments()
        {
            AddWith("Documents");
            return this;
        }

        /// <summary>
        /// Form-driven list read. Besides the sender, the recipient, their organizations and the
        /// type, it adds AttributeValues.Attribute (the attribute behind each value) and Issues,
        /// which the parameterless overload does not add.
        /// </summary>
        public override async Task<ApiResponse<List<DocumentDto>>> GetAllAsync(HttpRequest request)
        {
            AddWith($"{nameof(DocumentDto.Sender)}");
            AddWith($"{nameof(DocumentDto.Recipient)}");
            AddWith($"{nameof(DocumentDto.SenderOrganization)}");
            AddWith($"{nameof(DocumentDto.RecipientOrganization)}");
            AddWith($"{nameof(DocumentDto.DocumentType)}");
            AddWith($"{nameof(DocumentDto.AttributeValues)}.Attribute");
            AddWith($"{nameof(DocumentDto.Issues)}");

            return await base.GetAllAsync(request);
        }
        /// <summary>
        /// Parameterless read adds only the five party and type names, and leaves out Attribute and
        /// Issues.
        /// </summary>
        public override async Task<List<DocumentDto>> GetAllAsync()
        {
            AddWith($"{nameof(DocumentDto.Sender)}");
            AddWith($"{nameof(DocumentDto.Recipient)}");
            AddWith($"{nameof(DocumentDto.SenderOrganization)}");
            AddWith($"{nameof(DocumentDto.RecipientOrganization)}");
            AddWith($"{nameof(DocumentDto.DocumentType)}");

            return await base.GetAllAsync();
        }

        /// <summary>
        /// Calls base.GetAllAsync() directly, so the override above is skipped and its party and
        /// type names are not added. Only names already registered apply: AttributeValues from the
        /// constructor plus any With... calls. The parent id stays on _queryDto afterwards, because
        /// this class does not clear it.
        /// </summary>
        public async Task<List<DocumentDto>> GetAllRelatedToDocument(Guid id)
        {
            _queryDto.ParentDocumentId = id;
            return await base.GetAllAsync();
        }
        /// <summary>
        /// Same pattern as the document filter: the organization id is set on _queryDto, and the
        /// base read runs without this class's extra names.
        /// </summary>
        public async Task<List<DocumentDto>> GetAllRelatedToOrganization(Guid id)
        {
            _queryDto.AssignedToOrganizationId = id;
            return await base.GetAllAsync();
        }

        /// <summary>
        /// contextId may be null and is passed on unchanged. The five names are added here by hand,
        /// because calling the base read directly bypasses the override that would otherwise add
        /// them.
        /// </summary>
        public async Task<List<DocumentDto>> GetAllRelatedToIssue(Guid id, Guid? contextId)
        {
            _queryDto.AssignedToIssueId = id;
            _queryDto.AssignedToIssueContextId = contextId;
            AddWith($"{nameof(DocumentDto.DocumentType)}");
            AddWith($"{nameof(DocumentDto.Sender)}");
            AddWith($"{nameof(DocumentDto.Recipient)}");
            AddWith($"{nameof(DocumentDto.SenderOrganization)}");
            AddWith($"{nameof(DocumentDto.RecipientOrganization)}");

            return await base.GetAllAsync();
        }

        /// <summary>
        /// Mirrors the issue variant, using an asset id and no context id.
        /// </summary>
        public async Task<List<DocumentDto>> GetAllRelatedToAsset(Guid id)
        {
            _queryDto.AssignedToAssetId = id;
            AddWith($"{nameof(DocumentDto.DocumentType)}");
            AddWith($"{nameof(DocumentDto.Sender)}");
            AddWith($"{nameof(DocumentDto.Recipient)}");
            AddWith($"{nameof(DocumentDto.SenderOrganization)}");
            AddWith($"{nameof(DocumentDto.RecipientOrganization)}");

            return await base.GetAllAsync();
        }
        /// <summary>
        /// Mirrors the asset variant, using a person id.
        /// </summary>
        public async Task<List<DocumentDto>> GetAllRelatedToPerson(Guid id)
        {
            _queryDto.AssignedToPersonId = id;
            AddWith($"{nameof(DocumentDto.DocumentType)}");
            AddWith($"{nameof(DocumentDto.Sender)}");
            AddWith($"{nameof(DocumentDto.Recipient)}");
            AddWith($"{nameof(DocumentDto.SenderOrganization)}");
            AddWith($"{nameof(DocumentDto.RecipientOrganization)}");

            return await base.GetAllAsync();
        }
        /// <summary>
        /// A single-document read adds AttributeValues.Attribute and SLADefinition to the usual
        /// five names. SLADefinition is passed as a literal string, not through nameof.
        /// </summary>
        public override async Task<DocumentDto> GetAsync(Guid id)
        {
            AddWith($"{nameof(DocumentDto.Sender)}");
            AddWith($"{nameof(DocumentDto.Recipient)}");
            AddWith($"{nameof(DocumentDto.SenderOrganization)}");
            AddWith($"{nameof(DocumentDto.RecipientOrganization)}");
            AddWith($"{nameof(DocumentDto.DocumentType)}");
            AddWith($"{nameof(DocumentDto.AttributeValues)}.Attribute");
            AddWith("SLADefinition");

            return await base.GetAsync(id);
        }




        public DocumentClient WithType()
        {
            AddWith($"{nameof(DocumentDto.DocumentType)}");
            return this;
        }
        public DocumentClient WithCostCenters()
        {
            AddWith($"{nameof(DocumentDto.CostCenters)}");
            return this;
        }
        public DocumentClient WithAssets()
        {
            AddWith($"{nameof(DocumentDto.Assets)}");
            return this;
        }
        public DocumentClient WithOrganizationalStructure()
        {
            AddWith($"{nameof(DocumentDto.OrganizationalStructure)}");
            return this;
        }

        public DocumentClient WithCreatedByUser()
        {
            AddWith($"{nameof(DocumentDto.CreatedByUser)}.Person");
            return this;
        }

        public DocumentClient WithContacts()
        {
            AddWith("Contacts");
            return this;
        }

        public DocumentClient WithOrganizations()
        {
            AddWith("Organizations");
            return this;
        }



        /// <summary>
        /// Only sets the type filter on _queryDto. GetAllForList later copies it into its own
        /// query, so call this first when a type-filtered list is wanted.
        /// </summary>
        public DocumentClient ForDocumentType(Guid documentTypeId)
        {
            _queryDto.DocumentTypeId = documentTypeId;
            return this;
        }

        public DocumentClient WithSLADefinition()
        {
            AddWith("SLADefinition");
            return this;
        }
        public DocumentClient WithStatus()
        {
            AddWith($"{nameof(DocumentDto.DocumentStatus)}");
            return this;
        }
        public DocumentClient WithFileAttachments()
        {
            AddWith($"{nameof(DocumentDto.FileAttachments)}");
            return this;
        }
        public DocumentClient WithParentDocument()
        {
            AddWith("ParentDocument");
            return this;
        }
        public DocumentClient WithPersons()
        {
            AddWith($"{nameof(DocumentDto.Persons)}");
            return this;
        }
        public DocumentClient WithContractingOrganizationContact()
        {
            AddWith($"{nameof(DocumentDto.ContractingOrganizationContact)}");
            return this;
        }
        public DocumentClient WithLocationStructure()
        {
            AddWith($"{nameof(DocumentDto.LocationStructure)}");
            return this;
        }
        public DocumentClient WithProcessingActivities()
        {
            AddWith($"{nameof(DocumentDto.ProcessingActivities)}");
            return this;
        }
        public DocumentClient WithContractingOrganization()
        {
            AddWith("ContractingOrganization");
            return this;
        }
        public DocumentClient WithContractorOrganization()
        {
            AddWith($"{nameof(DocumentDto.ContractorOrganization)}");
            return this;
        }
        public DocumentClient WithContractorOrganizationContact()
        {
            AddWith($"{nameof(DocumentDto.ContractorOrganizationContact)}");
            return this;
        }

        /// <summary>
        /// Each Assign... method posts its command to a dedicated sub-route and returns the
        /// server's DocumentDto response unchanged.
        /// </summary>
        public async Task<ApiResponse<DocumentDto>> AssignDocuments(AssignDocumentsToDocumentCommand c)
            => await _client.PostAsync<DocumentDto>(_routeUri + "/AssignDocuments", c);

        public async Task<ApiResponse<DocumentDto>> AssignCCs(AssignCostCentersToDocumentCommand c)
            => await _client.PostAsync<DocumentDto>(_routeUri + "/AssignCostCenters", c);

        public async Task<ApiResponse<DocumentDto>> AssignOrganizations(AssignOrganizationsToDocumentCommand c)
            => await _client.PostAsync<DocumentDto>(_routeUri + "/AssignOrganizations", c);

        public async Task<ApiResponse<DocumentDto>> AssignPersons(AssignPersonsToDocumentCommand c)
            => await _client.PostAsync<DocumentDto>(_routeUri + "/AssignPersons", c);
        public async Task<ApiResponse<DocumentDto>> AssignFileAttachments(AssignAttachmentsToDocumentCommand c)
            => await _client.PostAsync<DocumentDto>(_routeUri + "/AssignFileAttachments", c);

        /// <summary>
        /// Builds the command from the document id and the two denominator bounds, then posts it.
        /// Only the HTTP status is returned, and any response body is dropped.
        /// </summary>
        public async Task<HttpStatusCode> AddManyOperats(Guid documentId, int denominatorFrom, int denominatorTo)
        {
            var d = new AddManyOperatsCommand()
            {
                DocumentId = documentId,
                DenominatorFrom = denominatorFrom,
                DenominatorTo = denominatorTo
            };

            var response = await _client.PostAsync(_routeUri + "/AddManyOperats", d);
            return response.StatusCode;
        }



        /// <summary>
        /// Each Remove... method sends a DELETE to a path ending in both ids, parent first, for
        /// example RemovePersonAssignment/{parentDocumentId}/{personId}. Only the status code is
        /// returned, so callers judge success from it.
        /// </summary>
        public async Task<HttpStatusCode> RemoveDocumentAssignmentAsync(Guid parentDocumentId, Guid documentId)
        {
            var response = await _client.DeleteAsync($"{_routeUri}/RemoveDocumentAssignment/{parentDocumentId}/{documentId}");
            return response.StatusCode;
        }

        public async Task<HttpStatusCode> RemoveCostCenterAssignmentAsync(Guid parentDocumentId, Guid costCenterId)
        {
            var response = await _client.DeleteAsync($"{_routeUri}/RemoveCostCenterAssignment/{parentDocumentId}/{costCenterId}");
            return response.StatusCode;
        }
        public async Task<HttpStatusCode> RemoveOrganizationAssignmentAsync(Guid parentDocumentId, Guid organizationId)
        {
            var response = await _client.DeleteAsync($"{_routeUri}/RemoveOrganizationAssignment/{parentDocumentId}/{organizationId}");
            return response.StatusCode;
        }
        public async Task<HttpStatusCode> RemovePersonAssignmentAsync(Guid parentDocumentId, Guid personId)
        {
            var response = await _client.DeleteAsync($"{_routeUri}/RemovePersonAssignment/{parentDocumentId}/{personId}");
            return response.StatusCode;
        }

        public async Task<HttpStatusCode> RemoveFileAttachmentAssignmentAsync(Guid parentDocumentId, Guid fileResourceId)
        {
            var response = await _client.DeleteAsync($"{_routeUri}/RemoveFileAttachmentAssignment/{parentDocumentId}/{fileResourceId}");
            return response.StatusCode;
        }


        /// <summary>
        /// The arguments fill a new report query. Related-data names go onto that query object
        /// through its own AddWith, not onto the client, so With... calls made on this instance do
        /// not affect the report.
        /// </summary>
        public async Task<ApiResponse<List<ReportDataDto>>> GetReportData(HttpRequest request, string categoryField, string field, AggregateFunctionType type, string metricsItem, string condition, double? conditionValue, bool withCostCenters)
        {

            var query = new GetDocumentReportDataListQuery()
            {
                ChartCategoryField = categoryField,
                ChartField = field,
                Type = type,
                Condition = condition,
                ConditionValue = conditionValue,
                MetricsItem = metricsItem,
            };

            query.AddWith($"{nameof(DocumentDto.Sender)}");
            query.AddWith($"{nameof(DocumentDto.Recipient)}");
            query.AddWith($"{nameof(DocumentDto.SenderOrganization)}");
            query.AddWith($"{nameof(DocumentDto.RecipientOrganization)}");
            query.AddWith($"{nameof(DocumentDto.DocumentType)}");
            query.AddWith($"{nameof(DocumentDto.AttributeValues)}.Attribute");
            // Cost centers are included only when the caller asks for them.
            if (withCostCenters)
                query.AddWith($"{nameof(DocumentDto.CostCenters)}");

            // Group, page, pageSize, sort and filter are read from request.Form, taking the first
            // value when a key is present and null when it is absent. ASP.NET Core throws when
            // Form is read on a request without a form content type, so this expects a form post.
            string url = (_routeUri + "/GetReportData")
                       .SetQueryParams(new 
                       { 
                           group = request.Form.TryGetValue("group", out var g) ? g.First() : null,
                           page = request.Form.TryGetValue("page", out var p) ? p.First() : null,
                           pageSize = request.Form.TryGetValue("pageSize", out var s) ? s.First() : null,
                           sort = request.Form.TryGetValue("sort", out var sField) ? sField.First() : null,
                           filter = request.Form.TryGetValue("filter", out var f) ? f.First() : null
                       });

            // The report query's properties are added as further parameters after the form-derived
            // ones.
            url = url.SetQueryParams(query);
            return await _client.GetAsync<List<ReportDataDto>>(url.ToString());
        }
        
        /// <summary>
        /// Generic form of the report call: the caller chooses the query type, the result type and
        /// the endpoint segment. For example, endpoint "GetReportData" gives _routeUri +
        /// "/GetReportData". No related-data names are added here.
        /// </summary>
        public async Task<ApiResponse<List<TReportDTO>>> GetReportDataForQuery<TReportDTO, TReportQuery>(TReportQuery query, HttpRequest request, string endpoint) where TReportQuery : BaseReportDataListQuery where TReportDTO : BaseDto
        {
            string url = (_routeUri + "/" + endpoint)
                       .SetQueryParams(new 
                       { 
                           group = request.Form.TryGetValue("group", out var g) ? g.First() : null,
                           page = request.Form.TryGetValue("page", out var p) ? p.First() : null,
                           pageSize = request.Form.TryGetValue("pageSize", out var s) ? s.First() : null,
                           sort = request.Form.TryGetValue("sort", out var sField) ? sField.First() : null,
                           filter = request.Form.TryGetValue("filter", out var f) ? f.First() : null
                       });

            url = url.SetQueryParams(query);
            return await _client.GetAsync<List<TReportDTO>>(url.ToString());
        }

        /// <summary>
        /// Only DocumentTypeId is taken from _queryDto (set through ForDocumentType). Other filters
        /// on _queryDto are not sent to this endpoint.
        /// </summary>
        public async Task<ApiResponse<List<DocumentListInlineDto>>> GetAllForList(HttpRequest request)
        {
            GetDocumentListInlineListQuery getDocumentListInlineListQuery = new GetDocumentListInlineListQuery();
            getDocumentListInlineListQuery.DocumentTypeId = this._queryDto.DocumentTypeId;
            string url = (this._routeUri + "/GetAllForList").SetQueryParams(new
            {
                group = request.Form.TryGetValue("group", out var g) ? g.First() : null,
                page = request.Form.TryGetValue("page", out var p) ? p.First() : null,
                pageSize = request.Form.TryGetValue("pageSize", out var s) ? s.First() : null,
                sort = request.Form.TryGetValue("sort", out var sField) ? sField.First() : null,
                filter = request.Form.TryGetValue("filter", out var f) ? f.First() : null
            });
            // customFilters is read from the query string, not the form, and is forwarded as the
            // list of all its values.
            if (request.Query.ContainsKey("customFilters"))
                url = url.SetQueryParam("customFilters", (object)request.Query["customFilters"].ToList<string>());
            url = url.SetQueryParams((object)getDocumentListInlineListQuery);
            return await this._client.GetAsync<List<DocumentListInlineDto>>(url, new System.Threading.CancellationToken?());
        }

        /// <summary>
        /// Unlike GetAllForList, the type comes from the argument rather than from _queryDto, and
        /// both ids may be null.
        /// </summary>
        public async Task<ApiResponse<List<DocumentGridInlineDto>>> GetAllForGrid(HttpRequest request, Guid? documentTypeId, Guid? viewDefinitionId = null)
        {
            var getDocumentGridInlineTableQuery = new GetDocumentGridInlineListQuery();
            getDocumentGridInlineTableQuery.DocumentTypeId = documentTypeId;
            getDocumentGridInlineTableQuery.ViewDefinitionId = viewDefinitionId;

            string url = (_routeUri + "/GetAllForGrid")
                       .SetQueryParams(new 
                       { 
                           group = request.Form.TryGetValue("group", out var g) ? g.First() : null,
                           page = request.Form.TryGetValue("page", out var p) ? p.First() : null,
                           pageSize = request.Form.TryGetValue("pageSize", out var s) ? s.First() : null,
                           sort = request.Form.TryGetValue("sort", out var sField) ? sField.First() : null,
                           filter = request.Form.TryGetValue("filter", out var f) ? f.First() : null
                       });

            url = url.SetQueryParams(getDocumentGridInlineTableQuery);
            return await _client.GetAsync<List<DocumentGridInlineDto>>(url.ToString());
        }

        public async Task<ApiResponse<DocumentWidgetAttributeDto>> GetDocumentAttributeWidget(Guid id)
        {
            // The id is sent as a query parameter built from the query object, not as a path
            // segment.
            var getDocumentAttributeWidget = new GetDocumentAttributeWidgetQuery() { Id = id };
            string url = (_routeUri + "/GetDocumentAttributeWidget").SetQueryParams(getDocumentAttributeWidget);
            return await _client.GetAsync<DocumentWidgetAttributeDto>(url.ToString());
        }

        /// <summary>
        /// The three mini-block reads share one endpoint and differ only in which assignment id is
        /// set on the query. The cast unwraps the ApiResponse to the bare list, so status details
        /// never reach the caller.
        /// </summary>
        public async Task<List<DocumentMiniBlockDto>> GetDocumentMiniBlockDataListForIssue(Guid issueId)
        {
            var dto = new GetDocumentMiniBlockDataListQuery() { AssignedToIssueId = issueId };
            string url = (_routeUri + "/GetDocumentMiniBlockDataList").SetQueryParams(dto);
            var c = await _client.GetAsync<List<DocumentMiniBlockDto>>(url.ToString());
            return (List<DocumentMiniBlockDto>)c;
        }
        public async Task<List<DocumentMiniBlockDto>> GetDocumentMiniBlockDataListForPerson(Guid personId)
        {
            var dto = new GetDocumentMiniBlockDataListQuery() { AssignedToPersonId = personId };
            string url = (_routeUri + "/GetDocumentMiniBlockDataList").SetQueryParams(dto);
            var c = await _client.GetAsync<List<DocumentMiniBlockDto>>(url.ToString());
            return (List<DocumentMiniBlockDto>)c;
        }

        public async Task<List<DocumentMiniBlockDto>> GetDocumentMiniBlockDataListForAsset(Guid assetId)
        {
            var dto = new GetDocumentMiniBlockDataListQuery() { AssignedToAssetId = assetId };
            string url = (_routeUri + "/GetDocumentMiniBlockDataList").SetQueryParams(dto);
            var c = await _client.GetAsync<List<DocumentMiniBlockDto>>(url.ToString());
            return (List<DocumentMiniBlockDto>)c;
        }

    }
}
