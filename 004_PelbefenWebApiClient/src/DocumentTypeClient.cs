/*
 * Client for document types at api/core/documentTypes, adding a list lookup by system code and a
 * call that returns the system code of one type.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.DocumentType.Commands;
using Pelbefen.Web.DTO.Core.DocumentType;
using Pelbefen.Web.DTO.Core.DocumentType.Queries;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
namespace Pelbefen.Web.ApiClient;

public class DocumentTypeClient : NewBaseClient<DocumentTypeDto, CreateDocumentTypeCommand, UpdateDocumentTypeCommand, GetDocumentTypeListQuery>
{
    public DocumentTypeClient(WebApiClient client) : base(client, "api/core/documentTypes") { }

    public async Task<List<DocumentTypeDto>> GetBySystemCode(Guid systemCode)
    {
        // SystemCode is written to the shared query object, so it stays set for later list calls
        // through this same instance.
        _queryDto.SystemCode = systemCode;
        return await base.GetAllAsync();

    }
    
    public async Task<Guid?> GetDocumentTypeSystemCode(Guid id)
    {
        var query = new GetDocumentTypeSystemCodeQuery();
        query.Id = id;

        var url = _routeUri + "/GetDocumentTypeSystemCode";

        var urlWithQuery = url.SetQueryParams(query, NullValueHandling.Ignore);

        // The Guid? result lets the endpoint answer with no system code.
        return await _client.GetAsync<Guid?>(urlWithQuery.ToString());
    }
}
