/*
 * Holds the settings for creating a Jira issue: project, issue type, priority, summary,
 * description, an optional remote link with title, reporter, assignee, Tempo user and component
 * ids. Its only behaviour is a check for an incomplete remote link and a one-line text dump of all
 * fields.
 */
using Atlassian.Jira;
using AutoMapper;

using HtmlAgilityPack;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

using Newtonsoft.Json;

using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Shared.Helpdesk.FormAttributeValue;
using Pelbefen.Utilities.DataQueries;

using System.Net.Http.Json;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class AddJiraIssueActionParams
{
    public string ProjectId { get; set; }
	public string IssueTypeId { get; set; }
	public string IssuePriorityId { get; set; }
	public string Summary { get; set; }
	public string Description { get; set; }
	public string RemoteLink { get; set; }
	public string RemoteLinkTitle { get; set; }
	public string ReporterId { get; set; }
	public string AssgineeId { get; set; }
	public string JiraTempoUserId { get; set; }
	public List<string> ComponentIds { get; set; }
	/// <summary>
	/// Returns true when either the link or its title is empty, so a link counts as present only
	/// when both are set.
	/// </summary>
	public bool RemoteLinkIsNullOrEmpty()
	{
		return string.IsNullOrEmpty(RemoteLink) || string.IsNullOrEmpty(RemoteLinkTitle);
	}

	/// <summary>
	/// Lists every field on one line. AssgineeId is labelled "AssigneeId", and ComponentIds prints
	/// as "[10, 20]", as "[]" when empty or as "[null]" when null.
	/// </summary>
	public override string ToString()
	{
		return 
			$"ProjectId: {ProjectId}, " +
			$"IssueTypeId: {IssueTypeId}, " +
			$"IssuePriorityId: {IssuePriorityId}, " +
			$"Summary: {Summary}, " +
			$"Description: {Description}, " +
			$"RemoteLink: {RemoteLink}, " +
			$"RemoteLinkTitle: {RemoteLinkTitle}, " +
			$"ReporterId: {ReporterId}, " +
			$"AssigneeId: {AssgineeId}, " +
			$"JiraTempoUserId: {JiraTempoUserId}, " +
			$"ComponentIds: [{(ComponentIds == null ? "null" : string.Join(", ", ComponentIds))}]";
	}
}
