/*
 * Reads the Jira connection settings from the configuration repository and builds three kinds of
 * client from them: an Atlassian SDK REST client, an HttpClient with Basic authentication, and a
 * Tempo HttpClient with a bearer token. The first two both get their values from
 * GetCredentialsAsync, which throws when the base URL, username or password is missing or
 * whitespace, so both fail the same way on bad configuration. Each call reads the configuration
 * again and returns a new client.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Shared;
using System.Net.Http.Headers;
using Atlassian.Jira;

namespace Pelbefen.BusinessLogic.Services.Jira;

/// <summary>
/// Factory for creating authenticated JIRA clients with support for both Cloud and Server deployments.
/// </summary>
public class JiraClientFactory
{
    private readonly DAOContext _context;

    public JiraClientFactory(DAOContext context)
    {
        _context = context;
    }

    /// <summary>
    /// Each value is the Value of the first configuration row for its key. A null Data or an empty
    /// result gives null, and the check below treats null the same as a blank value.
    /// </summary>
    public async Task<(string baseUrl, string username, string password)> GetCredentialsAsync()
    {
        string? baseUrl = (await _context.Configuration.GetByKey(ConfigurationKey.JiraApiBaseUrl))
            .Data?.FirstOrDefault()?.Value;

        string? username = (await _context.Configuration.GetByKey(ConfigurationKey.JiraApiUsername))
            .Data?.FirstOrDefault()?.Value;

        string? password = (await _context.Configuration.GetByKey(ConfigurationKey.JiraApiPassword))
            .Data?.FirstOrDefault()?.Value;

        if (string.IsNullOrWhiteSpace(baseUrl) ||
            string.IsNullOrWhiteSpace(username) ||
            string.IsNullOrWhiteSpace(password))
        {
            throw new InvalidOperationException("Missing Jira credentials in configuration.");
        }

        return (baseUrl, username, password);
    }

    /// <summary>
    /// Unlike the Jira credentials, a missing token is not checked here and is returned as null.
    /// </summary>
    private async Task<string?> GetTempoCredentialsAsync()
    {
        string? bearerToken = (await _context.Configuration.GetByKey(ConfigurationKey.JiraTempoBearerToken))
            .Data?.FirstOrDefault()?.Value;

        return bearerToken;
    }

    /// <summary>
    /// Creates a JIRA SDK client
    /// </summary>
    public async Task<Atlassian.Jira.Jira> CreateSdkClientAsync()
    {
        var (baseUrl, username, password) = await GetCredentialsAsync();
        return Atlassian.Jira.Jira.CreateRestClient(baseUrl, username, password);
    }

    /// <summary>
    /// Creates a manual HttpClient with proper authentication
    /// </summary>
    public async Task<HttpClient> CreateHttpClientAsync()
    {
        var (baseUrl, username, password) = await GetCredentialsAsync();

        var httpClient = new HttpClient
        {
            BaseAddress = new Uri(baseUrl)
        };

        // Basic scheme: "username:password" encoded as ASCII, then Base64. For example, username
        // "a" and password "b" give "a:b", which becomes "YTpi". ASCII encoding turns any
        // non-ASCII character into '?'.
        var authToken = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes($"{username}:{password}"));
        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", authToken);
        httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

        return httpClient;
    }

    public async Task<HttpClient> CreateTempoHttpClientAsync()
    {
        string? bearerToken = await GetTempoCredentialsAsync();
        // The trailing slash makes relative paths such as "accounts" resolve under /4/ rather than
        // replace that segment.
        const string baseUrl = "https://api.tempo.io/4/";

        // A null token still produces a Bearer header, but with an empty parameter.
        return new HttpClient
        {
            BaseAddress = new Uri(baseUrl),
            DefaultRequestHeaders =
            {
                Authorization = new AuthenticationHeaderValue("Bearer", bearerToken),
                Accept = { new MediaTypeWithQualityHeaderValue("application/json") }
            }
        };
    }
}
