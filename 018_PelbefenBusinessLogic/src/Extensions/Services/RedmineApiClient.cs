/*
 * Wraps an issue tracker's XML REST interface. CreateDefaultAsync reads the base URL and admin API
 * key from stored configuration and builds one HttpClient whose default headers carry that key and
 * the acting user's id; every later call on the instance goes through that client. Each method
 * sends a relative path resolved against the base address and accepts one exact status (200 for
 * reads, 201 for creations, 204 for updates and deletes); any other status throws with the
 * response body. XmlHelper converts the payloads, and the instance owns and disposes the client.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using Flurl;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.DTO.Extensions.Redmine;

namespace Pelbefen.BusinessLogic.Extensions.Services;

public class RedmineApiClient : IDisposable
{
    private HttpClient client;

    /// <summary>
    /// Takes ownership of the given client: Dispose disposes it, so a client that is still used
    /// elsewhere must not be passed in.
    /// </summary>
    public RedmineApiClient(HttpClient client)
    {
        this.client = client;
    }


    /// <summary>
    /// Builds a client for one acting user; userId goes into a default header, so acting as a
    /// different user needs a new instance.
    /// </summary>
    public static async Task<RedmineApiClient> CreateDefaultAsync(DAOContext context, string userId)
    {

        // Data?.FirstOrDefault()?.Value turns a missing result, an empty list or a null entry into
        // null, which the check below then turns into an exception.
        var baseUrl = (await context.Configuration.GetByKey(ConfigurationKey.RedmineApiBaseURL)).Data?.FirstOrDefault()?.Value;
        var apiKey = (await context.Configuration.GetByKey(ConfigurationKey.RedmineAdminApiKey)).Data?.FirstOrDefault()?.Value;
        // GetValueByKey is given X-Redmine-API-Key alongside the key; the result names the header
        // that carries the API key.
        var apiKeyName = await context.Configuration.GetValueByKey(ConfigurationKey.RedmineAdminApiKeyName, "X-Redmine-API-Key");

        // Whitespace-only values count as missing too; the header name is not checked here.
        if (string.IsNullOrWhiteSpace(baseUrl) || string.IsNullOrWhiteSpace(apiKey))
        {
            throw new Exception("No Redmine configuration found");
        }

        var httpclient = CreateHttpClient(baseUrl, apiKey, apiKeyName, userId);
        return new RedmineApiClient(httpclient);
    }
   



    public async Task<List<ProjectRedmineDto>> GetProjectsAsync()
    {
        // Flurl turns the anonymous object into a query string, giving projects.xml?limit=99999,
        // so one request covers up to 99999 projects.
        object param = new { limit = 99999 };

        var response = await this.client.GetAsync("projects.xml".SetQueryParams(param));

        // Only 200 counts as success; any other status, even another 2xx, falls through to the
        // exception.
        if (response.StatusCode == HttpStatusCode.OK)
        {
            var data = XmlHelper.Deserialize<ProjectListRedmineDto>(await response.Content.ReadAsStringAsync());
            return data.projects;

        }

        // The error message embeds the raw body: a 404 with body Not found gives "Redmine server
        // problem: Not found", while an empty body leaves just the prefix, because ?? replaces
        // only null.
        var responseValue = await response.Content?.ReadAsStringAsync();

        throw new Exception("Redmine server problem: " + (responseValue ?? "Unknown error"));
    }

    public async Task<List<UserRedmineDto>> GetUsersAsync()
    {
        object param = new { limit = 99999 };

        var response = await this.client.GetAsync("users.xml".SetQueryParams(param));

        if (response.StatusCode == HttpStatusCode.OK)
        {
            var data = XmlHelper.Deserialize<UserListRedmineDto>(await response.Content.ReadAsStringAsync());
            return data.users;

        }

        var responseValue = await response.Content?.ReadAsStringAsync();

        throw new Exception("Redmine server problem: " + (responseValue ?? "Unknown error"));
    }

    public async Task<List<ProjectRedmineDto>> GetTimeEntryActivitiesAsync()
    {
        var response = await this.client.GetAsync("enumerations/time_entry_activities.xml");

        if (response.StatusCode == HttpStatusCode.OK)
        {
            var data = XmlHelper.Deserialize<TimeEntryListRedmineDto>(await response.Content.ReadAsStringAsync());
            return data.timeentries;

        }

        var responseValue = await response.Content?.ReadAsStringAsync();

        throw new Exception("Redmine server problem: " + (responseValue ?? "Unknown error"));
    }

    public async Task<List<CustomFieldRedmineDto>> GetCustomFields()
    {
        var response = await this.client.GetAsync("custom_fields.xml");

        if (response.StatusCode == HttpStatusCode.OK)
        {
            var data = XmlHelper.Deserialize<CustomFieldListRedmineDto>(await response.Content.ReadAsStringAsync());
            return data.custom_fields;

        }

        var responseValue = await response.Content?.ReadAsStringAsync();

        throw new Exception("Redmine server problem: " + (responseValue ?? "Unknown error"));
    }

    public async Task<List<TrackerRedmineDto>> GetTrackersAsync()
    {
        var response = await this.client.GetAsync("trackers.xml");

        if (response.StatusCode == HttpStatusCode.OK)
        {
            var data = XmlHelper.Deserialize<TrackerListRedmineDto>(await response.Content.ReadAsStringAsync());
            return data.trackers;

        }

        var responseValue = await response.Content?.ReadAsStringAsync();

        throw new Exception("Redmine server problem: " + (responseValue ?? "Unknown error"));
    }


    /// <summary>
    /// filters is any object whose public properties Flurl turns into query parameters, e.g. new {
    /// project_id = 5, limit = 25 } gives issues.xml?project_id=5&amp;limit=25; no limit is added
    /// here.
    /// </summary>
    public async Task<List<IssueRedmineDto>> GetIssues(object filters)
    {
        var response = await this.client.GetAsync("issues.xml".SetQueryParams(filters));

        if (response.StatusCode == HttpStatusCode.OK)
        {
            var data = XmlHelper.Deserialize<IssueListRedmineDto>(await response.Content.ReadAsStringAsync());

            return data.issues;

        }

        var responseValue = await response.Content?.ReadAsStringAsync();

        throw new Exception("Redmine server problem: " + (responseValue ?? "Unknown error"));
    }

    public async Task<WorklogRedmineDto> CreateTimeEntry(WorklogRedmineCreationDto dto)
    {
        // The DTO is serialized to XML and sent as application/xml, matching the Accept header set
        // on the client.
        var data = XmlHelper.Serialize(dto);

        var response = await this.client.PostAsync("time_entries.xml", new StringContent(data, System.Text.Encoding.UTF8, "application/xml"));

        // Creation succeeds only on 201; the body then holds the created entry, which is
        // deserialized and returned.
        if (response.StatusCode == HttpStatusCode.Created)
        {
            var responseXmlValue = await response.Content.ReadAsStringAsync();
            var responseObject = XmlHelper.Deserialize<WorklogRedmineDto>(responseXmlValue);

            return responseObject;
        }

        var responseValue = await response.Content?.ReadAsStringAsync();

        throw new Exception("Redmine server problem: " + (responseValue ?? "Unknown error"));
    }

    public async Task UpdateTimeEntry(int id, UpdateWorklogRedmineDto dto)
    {
        var data = XmlHelper.Serialize(dto);

        // AppendPathSegment joins with a slash, so id 42 yields time_entries/42.xml relative to
        // the base address.
        var response = await this.client.PutAsync($"time_entries".AppendPathSegment($"{id}.xml"), new StringContent(data, System.Text.Encoding.UTF8, "application/xml"));

        // Success is 204; reading the body here only drains the response, and its value is
        // discarded.
        if (response.StatusCode == HttpStatusCode.NoContent)
        {
            await response.Content.ReadAsStringAsync();

            return;
        }

        var responseValue = await response.Content?.ReadAsStringAsync();

        throw new Exception("Redmine server problem: " + (responseValue ?? "Unknown error"));
    }

    public async Task DeleteTimeEntry(int id)
    {
        var response = await this.client.DeleteAsync($"time_entries".AppendPathSegment($"{id}.xml"));

        if (response.StatusCode == HttpStatusCode.NoContent)
        {
            await response.Content.ReadAsStringAsync();

            return;
        }

        var responseValue = await response.Content?.ReadAsStringAsync();

        throw new Exception("Redmine server problem: " + (responseValue ?? "Unknown error"));
    }

    /// <summary>
    /// The same DTO type serves as request and response; the returned object is what the server
    /// sent back after creating the issue.
    /// </summary>
    public async Task<IssueRedmineDto> CreateIssue(IssueRedmineDto dto)
    {
        var data = XmlHelper.Serialize(dto);

        var response = await this.client.PostAsync("issues.xml", new StringContent(data, System.Text.Encoding.UTF8, "application/xml"));

        if (response.StatusCode == HttpStatusCode.Created)
        {
            var responseXmlValue = await response.Content.ReadAsStringAsync();
            var responseObject = XmlHelper.Deserialize<IssueRedmineDto>(responseXmlValue);

            return responseObject;
        }

        var responseValue = await response.Content?.ReadAsStringAsync();

        throw new Exception("Redmine server problem: " + (responseValue ?? "Unknown error"));
    }

    public void Dispose()
    {
        this.client.Dispose();
    }

    private static HttpClient CreateHttpClient(string baseUrl, string apiKey, string apiKeyName, string userId)
    {
        // Create a HttpClientHandler that validates SSL certificates
        HttpClientHandler httpClientHandler = new HttpClientHandler
        {
            // Set UseDefaultCredentials to true to use the default credentials of the machine
            // This allows the client to authenticate using the current OS user's credentials
            UseDefaultCredentials = true,

            // Set ClientCertificateOptions to Manual so client certificates are supplied by the application
            ClientCertificateOptions = ClientCertificateOption.Manual,

            // Accept only certificates that pass the default validation
            ServerCertificateCustomValidationCallback = (HttpRequestMessage message, X509Certificate2? cert, X509Chain? chain, System.Net.Security.SslPolicyErrors errors) =>
            {
                // Accepts the server certificate only when the platform reported no policy errors,
                // which is the same outcome as the default check.
                return errors == System.Net.Security.SslPolicyErrors.None;
            }
        };

        // Create an HttpClient instance using the HttpClientHandler
        HttpClient client = new HttpClient(httpClientHandler);
        client.BaseAddress = new Uri(baseUrl);
        // Requests ask for HTTP/2; under the default version policy, HttpClient may fall back to a
        // lower version the server supports.
        client.DefaultRequestVersion = new Version(2, 0);
        client.DefaultRequestHeaders.Accept.Clear();
        // Accept is cleared first so that only application/xml is advertised.
        client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/xml"));
        // Headers.Add validates the name, so a malformed configured header name throws here,
        // before any request is sent.
        client.DefaultRequestHeaders.Add(apiKeyName, apiKey);
        // X-Redmine-User-ID goes on every request of this client, tying all calls to the user
        // passed to CreateDefaultAsync.
        client.DefaultRequestHeaders.Add("X-Redmine-User-ID", userId);

        return client;
    }

}
