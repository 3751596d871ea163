/*
 * Wraps the help-desk issue comment endpoints. Filters and expansions live on the instance's
 * inherited query object. The constructor and the With methods add expansion paths to it, the
 * issue-specific list method sets IssueId on it, and the parameterless GetAllAsync then makes the
 * call. The other endpoints build their own URLs with Flurl, which writes a query object's
 * properties into the query string.
 */
using System.Net.Http.Headers;
using System.Text.Json;
using Flurl;
using Flurl.Http;
using Microsoft.AspNetCore.Http;
using Microsoft.Net.Http.Headers;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.HelpDesk.IssueComment;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries;

namespace Pelbefen.Web.ApiClient;

public class IssueCommentClient : NewBaseClient<IssueCommentDto, CreateIssueCommentCommand, UpdateIssueCommentCommand, GetIssueCommentListQuery>
{
    public IssueCommentClient(WebApiClient client) : base(client, "api/HelpDesk/IssueComments")
    {
        // Every instance asks for the IssueStatus expansion from construction onward, before any
        // With call is made.
        AddWith(nameof(IssueCommentDto.IssueStatus));
    }

    public async Task<List<IssueCommentDto>> GetAllForIssueAsync(Guid issueId)
    {
        // GetAllAsync takes no filter argument, so the issue id has to be placed on the instance's
        // query object first.
        _queryDto.IssueId = issueId;
        return await base.GetAllAsync();
    }
    
    public async Task<List<IssueCommentProtocolDto>> GetCommentProtocolList(List<Guid> issueIds)
    {
        var query = new GetIssueCommentProtocolListQuery { IssueIds = issueIds };
        // A fresh query object is used here, so IssueId and expansions set on the instance are not
        // sent. Flurl writes each id in the list as a repeated IssueIds parameter.
        return await _client.GetAsync<List<IssueCommentProtocolDto>>((_routeUri + "/GetCommentProtocolList").SetQueryParams(query).ToString());
    }
    
    public async Task<List<IssueCommentDto>> GetAllForIssueAnonymousAsync(string accessKey, Guid tenantId)
    {   
        // The instance's query object is sent as it stands, so any IssueId must already be set on
        // it. The access key is Base64Url-encoded, an alphabet without '+', '/' or '=', so it
        // passes through the query string unchanged.
        return await _client.GetAsync<List<IssueCommentDto>>((_routeUri + "/GetAllAnonymous")
            .SetQueryParams(_queryDto)
            .SetQueryParam("tenantId", tenantId)
            .SetQueryParam("accessKey", Microsoft.IdentityModel.Tokens.Base64UrlEncoder.Encode(accessKey))
        .ToString());
    }

    public async Task<List<IssueCommentWidgetDataDto>> GetIssueCommentWidgetDataList(Guid issueId, bool includeCommentsFromSubTickets = false, bool includeCommentsFromSubTicketsForUser = false)
    {
        var query = new GetIssueCommentWidgetDataListQuery
        {
            IssueId = issueId,
            IncludeCommentsFromSubTickets = includeCommentsFromSubTickets,
            IncludeCommentsFromSubTicketsForUser = includeCommentsFromSubTicketsForUser
        };
        return await _client.GetAsync<List<IssueCommentWidgetDataDto>>((_routeUri + "/GetIssueCommentWidgetDataList").SetQueryParams(query).ToString());
    }
    /// <summary>
    /// Returns the same instance so expansion calls can be chained before a fetch, as in
    /// WithUserIdentity().WithAttachments().GetAllForIssueAsync(id).
    /// </summary>
    public IssueCommentClient WithUserIdentity()
    {
        AddWith($"{nameof(IssueCommentDto.UserIdentity)}.{nameof(IssueCommentDto.UserIdentity.Person)}");
        return this;
    }

    public IssueCommentClient WithAttachments()
    {
        AddWith($"{nameof(IssueCommentDto.Attachments)}.{nameof(DTO.HelpDesk.IssueCommentAttachment.IssueCommentAttachmentDto.FileResource)}");
        return this;
    }

    public async Task<ApiResponse<IssueCommentDto>> CreateAnonymousAsync(CreateAnonymousIssueCommentCommand o, string accessKey)
    {                                                   
        var response = await _client.PostAsync<IssueCommentDto>(
            _routeUri.AppendPathSegment("CreateAnonymous")
            .SetQueryParam("accessKey", Microsoft.IdentityModel.Tokens.Base64UrlEncoder.Encode(accessKey)), o);

        // The response is tagged as a create, so code handling ApiResponse can tell which action
        // produced it.
        response.ActionType = ApiActionType.Create;
        return response;
    }
}
