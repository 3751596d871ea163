/*
 * Answers drop-down data about the issue tracker as SelectListItem lists, plus the field
 * configuration as JSON. Project, issue type, Tempo account and field lists come from
 * ApiContext.Jira and are returned untouched. Priority and status lists come from their own
 * stored-list clients and are turned into text/value pairs here.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Extensions.Jira;

namespace Pelbefen.Web.Console.Controllers;

/// <summary>
/// Passes issue-tracker lookup lists through from the API for drop-downs; only the priority, status
/// and component lists are converted here.
/// </summary>
public class JiraController : BaseHorizonController
{
    public JiraController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper) : base(apiContext, notifficationService, mapper) { }

    [HttpGet]
    public async Task<List<SelectListItem>> GetAllProjects()
    {
        var response = await this.apiContext.Jira.GetJiraProjectList();
        return response;
    }

    public async Task<List<SelectListItem>> GetAllIssuePriorities()
    {
        // Read from the stored list, as the statuses below: the API's Jira priorities route answers priority DTOs, not select items.
        var response = await this.apiContext.JiraIssuePriorities.GetAllForListAsync();
        // Each item shows the priority Name and uses its Id as the value. The ! only silences the
        // nullable warning and changes nothing at run time.
        return response!.ConvertAll(x => new SelectListItem(x.Name, x.Id.ToString()));
    }
    public async Task<List<SelectListItem>> GetAllIssueStatuses()
    {
        var response = await this.apiContext.JiraIssueStatuses.GetAllForListAsync();
        // Statuses use FullPathName as display text, while priorities and components use Name.
        return response.ConvertAll(x => new SelectListItem(x.FullPathName, x.Id.ToString()));
    }

    public async Task<List<SelectListItem>> GetAllIssueTypes(string? projectId, string? search)
    {
        // projectId and search are passed on unchanged, null included.
        var response = await this.apiContext.Jira.GetJiraIssueTypesList(projectId, search);
        return response;
    }

    /// <summary>
    /// Unlike the issue-type lookup, both parameters are declared non-nullable here.
    /// </summary>
    public async Task<List<SelectListItem>> GetJiraTempoAccountsList(string projectId, string search)
    {
        var response = await this.apiContext.Jira.GetJiraTempoAccountsList(projectId, search);
        return response;
    }
    
    public async Task<List<SelectListItem>> GetJiraFieldList()
    {
        var response = await this.apiContext.Jira.GetJiraFieldList();
        return response;
    }


    public async Task<IActionResult> GetFieldConfiguration(string? projectId, string? issueTypeId)
    {
        var response = await this.apiContext.Jira.GetFieldConfiguration(projectId, issueTypeId);
        // Wrapped in Json because the result is the API's configuration object rather than select
        // items.
        return Json(response);
    }
    public async Task<List<SelectListItem>> GetComponents(string? projectId, string? search)
    {
        var response = await this.apiContext.Jira.GetComponents(projectId, search);
        // Components arrive wrapped in a response, so its Content list is converted: Name becomes
        // the text and Id the value.
        return response.Content.ConvertAll(x => new SelectListItem(x.Name, x.Id.ToString()));
    }
}
