/*
 * Wraps the HTTP calls for one DralaDex resource and for application versions under
 * api/core/draladexs. Calls go straight to the HttpClient held by the WebApiClient and are read
 * with the System.Net.Http.Json helpers. Version calls take an optional channel query parameter.
 */
using Flurl;

using Pelbefen.Releases;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Common;
using System.Net.Http.Json;

namespace Pelbefen.Web.ApiClient;

public class DralaDexClient
{
	private WebApiClient apiClient;

	public DralaDexClient(WebApiClient apiClient)
	{
		this.apiClient = apiClient;
	}


	public virtual async Task<DralaDexDto?> GetAsync(Guid id)
	{
		// GetFromJsonAsync throws HttpRequestException on a non-success status, so a missing id
		// surfaces as an exception rather than null.
		return await apiClient.httpClient.GetFromJsonAsync<DralaDexDto?>($"api/core/draladexs/{id}");
	}
	public Task<DralaDexDto?> GetDefault()
	{
		return apiClient.httpClient.GetFromJsonAsync<DralaDexDto?>("api/core/draladexs/default");
	}
	public Task<PelbefenVersion> GetCurrentVersion(string? channel = null)
	{
		// When channel is null, Flurl leaves the channel parameter out of the query string.
		return apiClient.httpClient.GetFromJsonAsync<PelbefenVersion>("api/core/draladexs/CurrentVersion".SetQueryParam("channel", channel));
	}

	public Task<Boolean> IsCurrentVersion(string? channel = null)
	{
		return apiClient.httpClient.GetFromJsonAsync<Boolean>("api/core/draladexs/IsCurrentVersion".SetQueryParam("channel", channel));
	}
	public Task<List<PelbefenVersion>> Changelog(string? channel = null)
	{
		return apiClient.httpClient.GetFromJsonAsync<List<PelbefenVersion>>("api/core/draladexs/Changelog".SetQueryParam("channel", channel));
	}
	public async Task<Guid> DoUpdate(Guid reportProgressId, string? channel = null,  string? password = null)
	{
		// The password travels in a form-encoded body under the key "Password", not in the query
		// string.
		var c = new FormUrlEncodedContent([new KeyValuePair<string, string>("Password", password!)]);
		// The inner await gets the response, and the outer await parses its body as the Guid
		// returned to the caller.
		return await (await apiClient.httpClient.PostAsync("api/core/draladexs/DoUpdate".SetQueryParam("reportProgressId", reportProgressId).SetQueryParam("channel",channel ), c)).Content.ReadFromJsonAsync<Guid>();
	}
}
