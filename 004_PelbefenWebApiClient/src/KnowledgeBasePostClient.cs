/*
 * Wraps the knowledge base post endpoints under api/HelpDesk/KnowledgeBasePosts. On top of the
 * CRUD calls inherited from NewBaseClient, it adds workflow, tag, rating, favourite, attachment
 * and person-assignment calls. Each call builds a URL from the base route plus an action segment
 * or path ids, then sends it through the shared WebApiClient. The With* methods register include
 * paths through the base AddWith and return the same instance, so they can be chained before a
 * read. Several list queries write their filters onto the inherited _queryDto, which lives as long
 * as the client instance, so values set by one call are still on it for the next unless they are
 * overwritten.
 */
using AutoMapper;
using Flurl;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Caching.Memory;
using Newtonsoft.Json;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Commands;

using System.Net;

namespace Pelbefen.Web.ApiClient;


public class KnowledgeBasePostClient(WebApiClient client) : NewBaseClient<
    KnowledgeBasePostDto,
    CreateKnowledgeBasePostCommand,
    UpdateKnowledgeBasePostCommand,
    GetKnowledgeBasePostListQuery>(client, "api/HelpDesk/KnowledgeBasePosts")
{

    public virtual async Task<KnowledgeBasePostDto> GetWithAuthorAsync(Guid id)
    {
        // Both author includes are registered before the base GetAsync is called, so the read that
        // follows always asks for Author and LastAuthor.
        AddWith("Author");
        AddWith("LastAuthor");
        return await GetAsync(id);
    }
    /// <summary>
    /// Registers the same includes as GetWithAuthorAsync but sends no request; it returns this so
    /// calls chain, e.g. client.WithAuthor().WithTags() before a read.
    /// </summary>
    public KnowledgeBasePostClient WithAuthor()
    {
        AddWith("Author");
        AddWith("LastAuthor");
        return this;
    }
    public KnowledgeBasePostClient WithTags()
    {
        // The dotted path Tags.Tag is registered as a single nested include.
        AddWith("Tags.Tag");
        return this;
    }
    public KnowledgeBasePostClient WithPostStatus()
    {
        // PostStatus and its nested PostStatus.Name.Entries are added as two separate includes.
        AddWith($"PostStatus");
        AddWith($"PostStatus.Name.Entries");

        return this;
    }
    public KnowledgeBasePostClient WithEligibleUserConditionalGroups()
    {
        AddWith($"EligibleUserConditionalGroups");

        return this;
    }

    /// <summary>
    /// Publish, Schedule and Archive each POST their command to a sub-route of the base route and
    /// get back the post DTO wrapped in ApiResponse.
    /// </summary>
    public Task<ApiResponse<KnowledgeBasePostDto>> PublishAsync(PublishKnowledgeBasePostCommand c)
        => _client.PostAsync<KnowledgeBasePostDto>($"{_routeUri}/Publish", c);
    public Task<ApiResponse<KnowledgeBasePostDto>> ScheduleAsync(ScheduleKnowledgeBasePostCommand c)
        => _client.PostAsync<KnowledgeBasePostDto>($"{_routeUri}/Schedule", c);
    public Task<ApiResponse<KnowledgeBasePostDto>> ArchiveAsync(ArchiveKnowledgeBasePostCommand c)
        => _client.PostAsync<KnowledgeBasePostDto>($"{_routeUri}/Archive", c);

    public Task<ApiResponse<KnowledgeBasePostDto>> AssignFileAttachments(AssignAttachmentToKnowledgeBasePostCommand command)
        => _client.PostAsync<KnowledgeBasePostDto>($"{_routeUri}/AssignFileAttachments", command);

    public Task<ApiResponse<KnowledgeBasePostDto>> UpdateTags(UpdateKnowledgeBasePostTagsCommand command)
        => _client.PostAsync<KnowledgeBasePostDto>($"{_routeUri}/UpdateTags", command);

    /// <summary>
    /// Unlike the other commands, rating answers with an average-rate DTO rather than the post.
    /// </summary>
    public Task<ApiResponse<KnowledgeBaseAvgPostRateDto>> Rate(RateKnowledgeBasePostCommand command)
       => _client.PostAsync<KnowledgeBaseAvgPostRateDto>($"{_routeUri}/Rate", command);

    public Task<ApiResponse<KnowledgeBasePostRateDto>> GetRate(Guid id)
    {
        // The post id travels as a query-string parameter, and NullValueHandling.Remove drops any
        // query property that is null.
        GetRateKnowledgeBasePostRateQuery query = new GetRateKnowledgeBasePostRateQuery { PostId = id };
        return _client.GetAsync<KnowledgeBasePostRateDto>((_routeUri + $"/GetRate").SetQueryParams(query, Flurl.NullValueHandling.Remove).ToString());
    }

    public async Task<bool> GetIsFavourite(Guid id)
    {
        var apiQuery = new GetIsFavouriteKnowledgeBasePostQuery() { PostId = id };
        // Only the Content of the response is returned, so the caller never sees the status of
        // this request.
        var response = await _client.GetAsync<bool>((_routeUri + $"/GetIsFavourite").SetQueryParams(apiQuery).ToString());
        return response.Content;
    }
    public async Task<ApiResponse> Favourite(FavouriteKnowledgeBasePostCommand command)
    {
        return await _client.PostAsync(_routeUri + $"/Favourite", command);
    }

    public Task<ApiResponse<KnowledgeBasePostViewsCountDto>> IncrementKbPostViewsCount(Guid id)
    {
        // The id goes into the path, and the POST carries no body.
        var url = $"{_routeUri}/IncrementPostViewsCount/{id}";
        return _client.PostAsync<KnowledgeBasePostViewsCountDto>(url);
    }

    public async Task<HttpStatusCode> RemoveFileAttachmentAssignmentAsync(Guid parentPostId, Guid fileResourceId)
    {
        // Only the status code is handed back, and callers decide success from it.
        var response = await _client.DeleteAsync($"{_routeUri}/RemoveFileAttachmentAssignment/{parentPostId}/{fileResourceId}");
        return response.StatusCode;
    }

    #region Queries
    public async Task<List<KnowledgeBasePostSummaryDto>> GetAllRelatedToIssue(Guid issueId)
    {
        // Only AssignedToIssueId is set here; any other fields already on _queryDto from earlier
        // calls on this instance are sent as well, since nothing in this class clears them.
        _queryDto.AssignedToIssueId = issueId;
        var response = await _client.GetAsync<List<KnowledgeBasePostSummaryDto>>(_routeUri.SetQueryParams(_queryDto, Flurl.NullValueHandling.Remove).ToString());
        return response;
    }

    public async Task<List<KnowledgeBasePostSummaryDto>> GetAllForCategory(Guid baseId, Guid categoryId)
    {
        _queryDto.KnowledgeBaseId = baseId;
        _queryDto.KnowledgeBaseCategoryId = categoryId;
        // This is set to false rather than left null so that it still appears in the query string,
        // because NullValueHandling.Remove drops only null values.
        _queryDto.WithSubCategoryPosts = false;

        var response = await _client.GetAsync<List<KnowledgeBasePostSummaryDto>>(_routeUri.SetQueryParams(_queryDto, Flurl.NullValueHandling.Remove).ToString());
        return response;
    }
    /// <summary>
    /// With the defaults, GetAllForBase(id) sends KnowledgeBaseId=id, WithNoCategory=true and
    /// WithSubCategoryPosts=false.
    /// </summary>
    public async Task<List<KnowledgeBasePostSummaryDto>> GetAllForBase(Guid baseId, bool withNoCategory = true, bool withSubCategoryPosts = false)
    {
        _queryDto.KnowledgeBaseId = baseId;
        _queryDto.WithNoCategory = withNoCategory;
        _queryDto.WithSubCategoryPosts = withSubCategoryPosts;

        var response = await _client.GetAsync<List<KnowledgeBasePostSummaryDto>>(_routeUri.SetQueryParams(_queryDto, Flurl.NullValueHandling.Remove).ToString());
        return response;
    }

    public async Task<ApiResponse<List<KnowledgeBasePostSummaryDto>>> GetAllAsync(
        HttpRequest request,
        Guid? baseId,
        Guid? categoryId,
        Guid? postId,
        Guid? parenId,
        bool includeParent,
        string searchText,
        string filters)
    {
        // Grid data-source parameters are read from the incoming HTTP request, and a non-empty
        // filters string replaces their filter value.
        var queryParams = request.GetDataSourceRequestAsQueryParams();

        if (!string.IsNullOrEmpty(filters))
        {
            queryParams.filter = filters;
        }

        // Every argument is assigned, nulls included, so a null here clears a value left on
        // _queryDto by an earlier call, and Remove then omits that value from the URL.
        _queryDto.KnowledgeBaseId = baseId;
        _queryDto.KnowledgeBaseCategoryId = categoryId;
        _queryDto.KnowledgeBasePostId = postId;
        _queryDto.SearchText = searchText;
        _queryDto.ParentId = parenId;
        _queryDto.IncludeParent = includeParent;

        // Two SetQueryParams calls are chained with the request parameters first and _queryDto
        // second, so where both carry the same name the _queryDto value replaces the earlier one.
        var response = await _client.GetAsync<List<KnowledgeBasePostSummaryDto>>(
            _routeUri.SetQueryParams(queryParams, Flurl.NullValueHandling.Remove).SetQueryParams(_queryDto, Flurl.NullValueHandling.Remove).ToString());

        return response;
    }

    public async Task<ApiResponse<List<KnowledgeBasePostSummaryDto>>> GetLatestPostsInBasesAsync()
    {
        // Only LastCreatedInBase is set, so any other _queryDto fields set by earlier calls on
        // this instance are sent along too.
        _queryDto.LastCreatedInBase = true;

        var response = await _client.GetAsync<List<KnowledgeBasePostSummaryDto>>(
            _routeUri.SetQueryParams(_queryDto, Flurl.NullValueHandling.Remove).ToString());

        return response;
    }

    public async Task<ApiResponse<List<KnowledgeBasePostSummaryDto>>> GetAllForIssueCategoryAsync(
        HttpRequest request,
        Guid issueCategoryId,
        Guid? parentId,
        string? searchText,
        string? filters)
    {
        var queryParams = request.GetDataSourceRequestAsQueryParams();

        if (!string.IsNullOrEmpty(filters))
        {
            queryParams.filter = filters;
        }

        // A fresh query object is used here, so nothing stored on _queryDto reaches this endpoint.
        var query = new GetKnowledgeBasePostForIssueCategoryListQuery
        {
            IssueCategoryId = issueCategoryId,
            SearchText = searchText,
            ParentId = parentId
        };

        var response = await _client.GetAsync<List<KnowledgeBasePostSummaryDto>>(
            (_routeUri + $"/GetAllForIssueCategory").SetQueryParams(queryParams, Flurl.NullValueHandling.Remove)
                .SetQueryParams(query, Flurl.NullValueHandling.Remove).ToString());

        return response;
    }

    public async Task<ApiResponse<List<KnowledgeBasePostSummaryDto>>> GetAllFavourite(HttpRequest request)
    {

        // This is a new query with no properties assigned, so only what it holds after
        // construction goes into the URL.
        var genericQuery = new GetFavouritesKnowledgeBasePostListQuery();


        var response = await _client.GetAsync<List<KnowledgeBasePostSummaryDto>>((_routeUri + $"/GetAllFavourite").SetQueryParams(genericQuery, Flurl.NullValueHandling.Remove).ToString());

        return response;
    }

    public async Task<ApiResponse<List<PersonListDto>>> GetAllRelatedPersonToPost(Guid id, Guid? contextSystemCode)
    {
        var apiQuery = _routeUri + $"/GetAllRelatedPersonToPost";
        // A null contextSystemCode is removed from the query string rather than sent empty.
        var apiGetAllRelatedPersonToPostProcedure = new GetRelatedPersonsToKnowledgeBasePostListQuery { PostId = id, ContextSystemCode = contextSystemCode };

        var response = await _client.GetAsync<List<PersonListDto>>(apiQuery.SetQueryParams(apiGetAllRelatedPersonToPostProcedure, Flurl.NullValueHandling.Remove).ToString());
        return response;
    }

    #endregion


    #region Assign Person
    public Task<ApiResponse<KnowledgeBasePostDto>> AssignPersons(AssignPersonsToKnowledgeBasePostCommand c)
        => _client.PostAsync<KnowledgeBasePostDto>($"{_routeUri}/AssignPersons", c);

    public async Task<HttpStatusCode> RemovePersonAssignment(Guid postId, Guid contextId, Guid personId)
    {
        // The three ids form path segments in the order post, context, person, and only the status
        // code is returned.
        var response = await _client.DeleteAsync($"{_routeUri}/RemovePersonAssignment/{postId}/{contextId}/{personId}");
        return response.StatusCode;
    }
    #endregion

    public async Task<ApiResponse<List<KnowledgeBasePostListDto>>> GetAllForListAsync(
        Guid? knowledgeBaseId,
        Guid? knowledgeBaseCategoryId)
    {
        // Like GetAllForIssueCategoryAsync, this builds its own query object instead of using
        // _queryDto, and a null id is left out of the URL.
        var query = new GetKnowledgeBasePostListInlineListQuery();
        query.KnowledgeBaseId = knowledgeBaseId;
        query.KnowledgeBaseCategoryId = knowledgeBaseCategoryId;

        string queryUrl = _routeUri + $"/GetAllForList";

        var response = await _client.GetAsync<List<KnowledgeBasePostListDto>>(
            queryUrl.SetQueryParams(query, Flurl.NullValueHandling.Remove).ToString());

        return response;
    }
}
