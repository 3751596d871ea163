/*
 * Rule action that adds approval requests to an open ticket. DoActionAsync stops quietly when the
 * ticket is closed or confirmed. Otherwise it loads the ticket and reads its workflow stage and
 * its last added pending workflow approval and iteration number. It passes these to a new
 * IssueApprovalService, whose AddApprovals receives the stored parameter string together with the
 * rule, action and workflow node ids. IsQueuable starts false.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using System.Net.Http.Json;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class AddIssueApprovalActionParams
{
	/// <summary>
	/// Passed unchanged to IssueApprovalService.AddApprovals, which decides how the string is read.
	/// </summary>
	public string IssueApprovalParameters { get; set; }
}
public class AddIssueApprovalAction : IssueAction, IRuleAction
{
	public bool IsQueuable { get; set; } = false;

	public Task AddToQueueAsync()
	{
		return null;
	}

	AddIssueApprovalActionParams _params;
	private readonly ICallingUserService callingUserService;
	private readonly IServiceProvider serviceProvider;

	public AddIssueApprovalAction(Guid issueId, AddIssueApprovalActionParams _params, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider, Guid? ruleId = null, Guid? actionId = null, Guid? workflowNodeId = null) :
		base(issueId, actionId, ruleId, workflowNodeId, context)
	{
		this._params = _params;
		this.callingUserService = callingUserService;
		this.serviceProvider = serviceProvider;
	}
	/// <summary>
	/// Adds an approval request for a ticket. 
	/// </summary>
	/// <returns></returns>
	public async Task DoActionAsync()
	{
		// The closed check runs before the ticket is loaded, so a closed ticket returns without
		// error before the existence check below can throw.
		if (await context.IssueRepository.IsIssueClosedOrConfirmed(issueId))
			return;

		var issue = (await context.IssueRepository.GetAsync(issueId)).Data.FirstOrDefault();
		if (issue != null)
		{
			var issueWorkflowStageId = await context.IssueRepository.GetIssueWorkflowStageId(issueId);
			// Both values are read from the most recently added pending workflow approval of this
			// ticket and passed on to the service and to AddApprovals.
			var issueWorkflowApprovalId = await context.IssueApprovalRepository.GetLastAddedPendingWorkflowApprovalId(issueId);
			var iterationNumber = await context.IssueApprovalRepository.GetLastAddedPendingWorkflowNodeApprovalIterationNumber(issueId);
			var issueApprovalService = new IssueApprovalService(issue, context, callingUserService, serviceProvider, issueWorkflowApprovalId, issueWorkflowStageId);

			await issueApprovalService.AddApprovals(
				_params.IssueApprovalParameters,
				iterationNumber, true, this.ruleId, this.ruleActionId, this.workflowNodeId);
		}
		else
			throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
	}
}
