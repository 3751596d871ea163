/*
 * Reads dictionary values from api/settings/DictionaryValues without the generic base client. The
 * two single-value lookups call the raw httpClient and convert the HttpResponseMessage through
 * ApiResponse.CreateAsync with the injected mapper. The grid lookups go through the wrapper's
 * GetAsync instead.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using AutoMapper;
using Flurl;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Settings.Dictionary;
using Pelbefen.Web.DTO.Settings.DictionaryValue.Queries;

namespace Pelbefen.Web.ApiClient
{
    public class DictionaryValueClient
    {
        /// <summary>
        /// A relative route to which every method appends its own action name.
        /// </summary>
        private const string _routeUri = "api/settings/DictionaryValues";

        private readonly WebApiClient _client;

        /// <summary>
        /// Used only by the two single-value lookups, which pass it to ApiResponse.CreateAsync.
        /// </summary>
        private readonly IMapper _mapper;

        public DictionaryValueClient(WebApiClient client, IMapper mapper)
        {
            _client = client;
            _mapper = mapper;
        }

        public async Task<DictionaryValueDto> GetDictionaryValueBySystemCode(Guid systemCode)
        {
            HttpResponseMessage responseMessage = await _client.httpClient.GetAsync((_routeUri + "/GetDictionaryValueBySystemCode").SetQueryParams(new GetDictionaryValueBySystemCodeQuery()
            {
                SystemValueCode = systemCode,
            }, NullValueHandling.Remove));

            ApiResponse<DictionaryValueDto> response = await ApiResponse.CreateAsync<DictionaryValueDto>(responseMessage, _mapper);
            // Returned as the DTO through an implicit conversion from the ApiResponse, so status
            // details are dropped.
            return response;
        }

        public async Task<DictionaryValueDto> GetDictionaryValueById(Guid id)
        {
            HttpResponseMessage responseMessage = await _client.httpClient.GetAsync((_routeUri + "/GetDictionaryValueById").SetQueryParams(new GetDictionaryValueByIdQuery()
            {
                Id = id,
            }, NullValueHandling.Remove));

            ApiResponse<DictionaryValueDto> response = await ApiResponse.CreateAsync<DictionaryValueDto>(responseMessage, _mapper);
            return response;

        }
        public async Task<ApiResponse<List<DictionaryValueDto>>> GetDictionaryValuesForGrid(HttpRequest httpRequest, DataSourceRequest request, GetDictionaryValuesForGridQuery query)
        {
            // The Kendo request is attached to the caller's query object, which stays modified
            // after the call.
            query.DataSourceRequest = request;

            // Query parameters derived from the incoming HTTP request go on first. The query
            // object's non-null properties are then added to the same URL.
            var target = (_routeUri + "/GetDictionaryValuesForGrid").SetQueryParams(httpRequest.GetDataSourceRequestAsQueryParams());

            var model = await _client.GetAsync<List<DictionaryValueDto>>(target.SetQueryParams(query, NullValueHandling.Remove));

            return model;
        }

        public async Task<ApiResponse<List<DictionaryValueDto>>> GetDictionaryValuesForGrid(GetDictionaryValuesForGridQuery query, string filter = null)
        {

            string target = (_routeUri + "/GetDictionaryValuesForGrid");

            // Blank or whitespace-only filters are skipped, so no empty filter parameter is sent.
            if (!string.IsNullOrWhiteSpace(filter))
            {
                target = target.SetQueryParam("filter", filter);
            }

            var model = await _client.GetAsync<List<DictionaryValueDto>>(target.SetQueryParams(query, NullValueHandling.Remove));

            return model;
        }


    }
}
