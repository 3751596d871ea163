/*
 * Builds typed HTTP GET calls for help-desk issue categories on top of the inherited create,
 * update and list client bound to api/HelpDesk/IssueCategories. The With methods return the same
 * instance so they can be chained before a query. GetAllAsync and GetAllForGridAsync copy
 * _queryDto.With into their query objects, while the other lookups here send no With value. Each
 * lookup fills a query object, lets Flurl turn its properties into query-string parameters on a
 * sub-route, and hands the URL to the shared WebApiClient.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries;

namespace Pelbefen.Web.ApiClient
{
    public class IssueCategoryClient : NewBaseClient<IssueCategoryDto, CreateIssueCategoryCommand, UpdateIssueCategoryCommand, GetIssueCategoryListQuery>
    {
        public IssueCategoryClient(WebApiClient client) : base(client, @"api/HelpDesk/IssueCategories")
        {
        }

        /// <summary>
        /// Returns this so calls chain, for example
        /// client.WithRelations().WithIssueTypes().GetAllAsync(typeId).
        /// </summary>
        public IssueCategoryClient WithRelations()
        {
            AddWith("Relations");
            return this;
        }

        /// <summary>
        /// Adds the dotted path Relations.Tag, one level below the Relations value that
        /// WithRelations adds.
        /// </summary>
        public IssueCategoryClient WithTags()
        {
            AddWith("Relations.Tag");
            return this;
        }

        public IssueCategoryClient WithIssueTypes()
        {
            AddWith("IssueType");
            return this;
        }

        /// <summary>
        /// Either one issueTypeId or a list in issueTypeIds can narrow the result.
        /// NullValueHandling.Remove leaves any null argument out of the URL rather than sending it
        /// as an empty parameter.
        /// </summary>
        public async Task<List<IssueCategoryDto>?> GetAllAsync(Guid? issueTypeId, string? nameFilter = null, List<Guid>? issueTypeIds = null)
        {
            var query = new GetIssueCategoryListQuery
            {
                IssueTypeId = issueTypeId,
                NameFilter = nameFilter,
                With = _queryDto.With,
                IssueTypeIds = issueTypeIds
            };

            return await _client.GetAsync<List<IssueCategoryDto>?>(
                _routeUri.SetQueryParams(query, NullValueHandling.Remove)
            );
        }

        /// <summary>
        /// Takes the same filters and With values as GetAllAsync, but sends them to the
        /// GetAllForGrid sub-route and reads back IssueCategoryInlineDto items.
        /// </summary>
        public async Task<List<IssueCategoryInlineDto>?> GetAllForGridAsync(Guid? issueTypeId, string? nameFilter = null, List<Guid>? issueTypeIds = null)
        {
            var query = new GetIssueCategoryInlineListQuery
            {
                IssueTypeId = issueTypeId,
                NameFilter = nameFilter,
                With = _queryDto.With,
                IssueTypeIds = issueTypeIds
            };

            return await _client.GetAsync<List<IssueCategoryInlineDto>?>(
                (_routeUri + "/GetAllForGrid").SetQueryParams(query, NullValueHandling.Remove)
            );
        }

        /// <summary>
        /// Unlike the two list calls, no With expansions are sent. A null parentId is dropped from
        /// the URL, so the request carries no parent parameter.
        /// </summary>
        public async Task<List<IssueCategoryDto>?> GetAllForParentAsync(Guid? issueTypeId, Guid? parentId)
        {
            GetIssueCategoryNodeListQuery q = new GetIssueCategoryNodeListQuery { IssueTypeId = issueTypeId, ParentId = parentId };
            return await _client.GetAsync<List<IssueCategoryDto>?>(
                (_routeUri + "/GetAllForParent").SetQueryParams(q, NullValueHandling.Remove));
        }

        /// <summary>
        /// The code comes back as a nullable Guid rather than as a category DTO.
        /// </summary>
        public async Task<Guid?> GetIssueCategoryCodeByCategoryId(Guid issueCategoryId)
        {
            GetIssueCategoryCodeByCategoryIdQuery q = new GetIssueCategoryCodeByCategoryIdQuery { IssueCategoryId = issueCategoryId };
            return await _client.GetAsync<Guid?>(
                (_routeUri + "/GetIssueCategoryCodeByCategoryId").SetQueryParams(q, NullValueHandling.Remove));
        }

        public async Task<IssueCategoryDto?> GetIssueCategoryAsync(Guid issueCategoryId)
        {
            // The id becomes the last path segment after _routeUri, with no query string and no
            // With expansions.
            return await _client.GetAsync<IssueCategoryDto>($"{_routeUri}/{issueCategoryId}");
        }
        public async Task<IssueCategoryDto?> GetIssueCategoryByExternalKey(string externalKey)
        {
            // The external key goes in the query string, as the API route binds it from there.
            var v = await _client.GetAsync<IssueCategoryDto>(
                $"{_routeUri}/GetIssueCategoryByExternalKey"
                .SetQueryParams(new GetIssueCategoryByExternalKeyQuery { ExternalKey = externalKey }));

            return v;
        }

        /// <summary>
        /// Takes no filters, and the query object is created with no properties set. The result
        /// type is non-nullable here, unlike the other list calls.
        /// </summary>
        public async Task<List<IssueCategoryDto>> GetAllForFilterSelectAsync()
        {
            var query = new GetIssueCategoryListForFilterSelectQuery() { };
            return await _client.GetAsync<List<Pelbefen.Web.DTO.HelpDesk.IssueCategory.IssueCategoryDto>>(
                       $"{_routeUri}/GetIssueCategoryListForFilterSelect".SetQueryParams(query, NullValueHandling.Remove));
        }

    }
}
