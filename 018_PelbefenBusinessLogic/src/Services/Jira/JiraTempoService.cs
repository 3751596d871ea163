/*
 * Lists Tempo accounts through one HttpClient chosen by Initialize. On Cloud it calls Tempo's
 * public API with a bearer token. On Server it calls the Jira tempo-accounts REST path with Basic
 * authentication.
 */
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Services.Jira.Models.Tempo;
using Pelbefen.DataAccess.Core.Context;
using System.Net.Http.Json;

namespace Pelbefen.BusinessLogic.Services.Jira;

public class JiraTempoService
{
    private readonly DAOContext _context;
    private readonly JiraClientFactory _clientFactory;
    private readonly ILogger _logger;
    private HttpClient? _client;
    private bool _isCloud;

    public JiraTempoService(DAOContext context, JiraClientFactory clientFactory, ILogger logger)
    {
        _context = context;
        _clientFactory = clientFactory;
        _logger = logger;
    }

    public async Task Initialize(bool isCloud)
    {
        // Because of ??=, the first client is kept, so a later call with a different flag still
        // uses the original client type.
        _client ??= isCloud
            ? await _clientFactory.CreateTempoHttpClientAsync()
            : await _clientFactory.CreateHttpClientAsync();

        _isCloud = isCloud;
    }

    public async Task<List<JiraTempoAccountDto>> GetAccountsAsync(string projectId)
    {
        // On Cloud, projectId is ignored, and the response wrapper is turned into a list through
        // an explicit cast.
        if (_isCloud)
        {
            var reposne = await _client!.GetFromJsonAsync<JiraTempoResponseDto<JiraTempoAccountDto>>("accounts");
            return (List<JiraTempoAccountDto>)reposne!;
        }

        // The path has no leading slash, so it resolves under the Jira base address's path. For
        // example, projectId "10000" gives "rest/tempo-accounts/1/account/project/10000".
        var url = "rest/tempo-accounts/1/account";
        if (!string.IsNullOrEmpty(projectId))
            url += $"/project/{projectId}";

        return (await _client!.GetFromJsonAsync<List<JiraTempoAccountDto>>(url))!;
    }
}
