/*
 * Dictionary definition client that adds With helpers for values and their eligible groups. It
 * also offers a list call that keeps the full ApiResponse, and a single fetch whose includes fall
 * back to the client's own.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Settings.Dictionary;
using Pelbefen.Web.DTO.Settings.Dictionary.Commands;
using Pelbefen.Web.DTO.Settings.Dictionary.Queries;

namespace Pelbefen.Web.ApiClient
{
    public class DictionaryDefinitionClient : NewBaseClient<DictionaryDefinitionDto, CreateDictionaryDefinitionCommand, UpdateDictionaryDefinitionCommand, GetDictionaryDefinitionsListQuery>
    {
        public DictionaryDefinitionClient(WebApiClient client) : base(client, "api/settings/dictionarydefinitions")
        {

        }

        public DictionaryDefinitionClient WithValues()
        {
            AddWith("Values");
            return this;
        }
        public DictionaryDefinitionClient WithValuesEligibleUserConditionalGroups()
        {
            AddWith("Values.EligibleUserConditionalGroups");
            return this;
        }
        public Task<ApiResponse<List<DictionaryDefinitionDto>>> GetAllWithResponseAsync()
        {
            // Returned without awaiting, so the caller gets the ApiResponse wrapper with its
            // status as well as the content.
            var task = _client.GetAsync<List<DictionaryDefinitionDto>>(_routeUri.SetQueryParams(_queryDto, NullValueHandling.Remove));

            return task;
        }

        public virtual async Task<ApiResponse<DictionaryDefinitionDto>> GetAnonymousAsync(GetDictionaryDefinitionQuery query)
        {
            // A null or empty With list is replaced by the one from _queryDto, so includes chosen
            // through WithValues apply when the caller set none.
            if ((query.With == null || !query.With.Any()))
                query.With = _queryDto.With;
            // Id goes in the path and, unless it is null, also appears in the query string with
            // the other properties.
            var model = await _client.GetAsync<DictionaryDefinitionDto>($"{_routeUri}/{query.Id}".SetQueryParams(query, NullValueHandling.Remove));
            return model;
        }
    }
}
