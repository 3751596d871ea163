/*
 * Base class for the Jira services. It holds a lazily created SDK client and offers GET helpers
 * against /rest/api/latest that log failures and return null instead of throwing. GetPaginatedData
 * drives GetJiraData page by page. The log helpers prefix every message with the service name
 * given to the constructor.
 */
using Atlassian.Jira;
using Flurl;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.Jira.Models;
using System.Threading;

namespace Pelbefen.BusinessLogic.Services.Jira.Common
{
    public class JiraBaseService
    {
        protected readonly JiraClientFactory _clientFactory;
        protected readonly ILogger _logger;
        protected bool _isCloud;
        /// <summary>
        /// Created only once, by Initialize. Later calls reuse it.
        /// </summary>
        protected Atlassian.Jira.Jira _jiraClient;
        private readonly string _serviceName;

        public JiraBaseService(
            JiraClientFactory clientFactory,
            ILogger logger,
            string serviceName)
        {
            _clientFactory = clientFactory;
            _logger = logger;
            _serviceName = serviceName;
        }

        /// <summary>
        /// _isCloud is overwritten on every call, but the SDK client is created only when it is
        /// still null.
        /// </summary>
        public virtual async Task Initialize(bool isCloud)
        {
            _isCloud = isCloud;
            if (_jiraClient == null)
            {
                _jiraClient = await _clientFactory.CreateSdkClientAsync();
            }
        }

        /// <summary>
        /// Each call creates and disposes its own HTTP client. A non-success status, cancellation
        /// or any exception is logged and gives null, so callers cannot tell an error apart from an
        /// empty answer.
        /// </summary>
        protected async Task<T> GetJiraData<T>(string uri, CancellationToken token = default) where T : class
        {
            using var client = await _clientFactory.CreateHttpClientAsync();

            try
            {
                // The uri is appended after the fixed prefix, so "priority" becomes
                // /rest/api/latest/priority and must not start with a slash.
                var url = $"/rest/api/latest/{uri}";

                var response = await client.GetAsync(url, token);
                if (!response.IsSuccessStatusCode)
                {
                    var errorContent = await response.Content.ReadAsStringAsync();
                    LogError($"Error fetching data: {response.StatusCode} - {errorContent}");
                    return default;
                }

                var content = await response.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<T>(content);
            }
            catch (OperationCanceledException)
            {
                LogError("Fetching Jira data was cancelled.");
                return default;
            }
            catch (Exception ex)
            {
                LogError(ex, $"Error fetching Jira data: {ex.Message}");
                return default;
            }
        }

        /// <summary>
        /// Requests pages of 50 with startAt advancing by the number of items received. With 120
        /// items, the requests use startAt 0, 50 and 100, then 120 returns an empty page and the
        /// loop ends. It stops at the first null or empty page, or once 10000 items have been
        /// collected.
        /// </summary>
        protected async Task<List<T>> GetPaginatedData<T>(string endpoint, CancellationToken token = default)
        {
            var result = new List<T>();
            int startAt = 0;

            using var client = await _clientFactory.CreateHttpClientAsync();

            do
            {
                // Flurl appends the paging parameters to whatever query the endpoint already has,
                // for example field?startAt=0&maxResults=50.
                var url = endpoint.AppendQueryParam("startAt", startAt).AppendQueryParam("maxResults", 50);
                var response = await GetJiraData<JiraResponse<T>>(url, token);

                // A failed request comes back as null from GetJiraData, so the loop ends and keeps
                // the pages already read.
                if (response == null || !response.Items.Any()) break;

                result.AddRange(response.Items);
                startAt += response.Items.Count;

                if (result.Count >= 10000) break;

            } while (true);

            return result;
        }

        /// <summary>
        /// Messages come out as "[serviceName] message".
        /// </summary>
        protected void LogError(Exception ex, string message) =>
            _logger.LogError(ex, $"[{_serviceName}] {message}");
        protected void LogError(string message) =>
            _logger.LogError($"[{_serviceName}] {message}");
        protected void LogInformation(string message) =>
            _logger.LogInformation($"[{_serviceName}] {message}");
        protected void LogDebug(string message) =>
            _logger.LogDebug($"[{_serviceName}] {message}");
    }
}
