/*
 * Talks to the vCenter REST tagging API through one HttpClient. The constructor logs in with Basic
 * credentials to create a session, then swaps the Authorization header for the session id header
 * sent with every later request. GetTagsForVm and GetCategoryTags each fetch a list of ids,
 * request each id's detail and return the raw JSON bodies. All calls block on the async results.
 */
using Flurl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;

namespace Pelbefen.ExternalCommunication.VMWare;


public class VCenterTagApiHelper
{
    private readonly HttpClient _httpClient;

    public VCenterTagApiHelper(string serviceUrl, string userName, string password)
    {
        // 1. Setup HttpClient
        var handler = new HttpClientHandler();
        _httpClient = new HttpClient(handler);   
        // The trailing slash makes relative paths such as com/vmware/cis/session resolve under
        // rest/ instead of replacing its last segment.
        _httpClient.BaseAddress = new Uri(serviceUrl.AppendPathSegment("rest/"));

        // 2. Get API Session ID
        var authenticationString = $"{userName}:{password}";
        var base64EncodedAuthenticationString = Convert.ToBase64String(System.Text.ASCIIEncoding.ASCII.GetBytes(authenticationString));
        _httpClient.DefaultRequestHeaders.Authorization =  new AuthenticationHeaderValue("Basic", base64EncodedAuthenticationString);

        // A failed login status throws, so an instance never exists without a session id.
        var response = _httpClient.PostAsync("com/vmware/cis/session", null).Result;
        if (!response.IsSuccessStatusCode)
            throw new Exception($"Failed to create REST session: {response.StatusCode}");

        var content = response.Content.ReadAsStringAsync().Result;
        using var doc = JsonDocument.Parse(content);
        // The session token is the string under value.
        var sessionId = doc.RootElement.GetProperty("value").GetString();

        // Remove and replace the Authorization header
        _httpClient.DefaultRequestHeaders.Remove("Authorization");
        _httpClient.DefaultRequestHeaders.Add("vmware-api-session-id", sessionId);
    }

    // Actions 
    public List<string> GetTagsForVm(string vmMoId, string vmType)
    {
        var results = new List<string>();

        // Build request body
        var payload = new { object_id = new { id = vmMoId, type = vmType } };
        var jsonPayload = JsonSerializer.Serialize(payload);
        var content = new StringContent(jsonPayload, Encoding.UTF8, "application/json");

        // Call list-attached-tags
        var response = _httpClient.PostAsync("com/vmware/cis/tagging/tag-association?~action=list-attached-tags", content).Result;
        // A failed listing gives an empty list rather than an exception.
        if (!response.IsSuccessStatusCode)
            return results;

        var responseJson = response.Content.ReadAsStringAsync().Result;
        using var doc = JsonDocument.Parse(responseJson);
        // Each id costs one more request, so N attached tags mean N+1 calls; failed or empty
        // detail responses are skipped without notice.
        var tagIds = doc.RootElement.GetProperty("value").EnumerateArray().Select(e => e.GetString()).ToList();

        // Fetch each tag
        foreach (var tagId in tagIds)
        {
            var tagResponse = _httpClient.GetAsync($"com/vmware/cis/tagging/tag/id:{tagId}").Result;
            if (tagResponse.IsSuccessStatusCode)
            {
                var tagJson = tagResponse.Content.ReadAsStringAsync().Result;
                if (!string.IsNullOrEmpty(tagJson))
                {
                    results.Add(tagJson);
                }
            }
        }

        return results;
    }
    public List<string> GetCategoryTags()
    {
        var results = new List<string>();

        // vSphere REST: GET /rest/com/vmware/cis/tagging/category
        // Return a list of category IDs

        var response = _httpClient.GetAsync("com/vmware/cis/tagging/category").Result;
        if (!response.IsSuccessStatusCode)
            return results;

        var responseJson = response.Content.ReadAsStringAsync().Result;
        using var doc = JsonDocument.Parse(responseJson);

        // Parse "value" from the outermost JSON object:
        var tagIds = doc.RootElement
            .GetProperty("value")
            .EnumerateArray()
            .Select(e => e.GetString())
            .ToList();

        // Fetch each category detail
        foreach (var tagId in tagIds)
        {
            // As with tags, each category id is fetched on its own, and failed or empty responses
            // are dropped from the results.
            var tagResponse = _httpClient.GetAsync($"com/vmware/cis/tagging/category/id:{tagId}").Result;
            if (tagResponse.IsSuccessStatusCode)
            {
                var tagJson = tagResponse.Content.ReadAsStringAsync().Result;
                if (!string.IsNullOrEmpty(tagJson))
                    results.Add(tagJson);
            }
        }

        return results;
    }
}
