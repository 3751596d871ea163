/*
 * Rule action that puts the author address of a ticket, or just its domain, into the mail filter
 * list. DoActionAsync loads the ticket and requires a non-empty AuthorEmail, which it lower-cases.
 * For domain filters it reduces the address to its domain. It rejects an entry that already
 * exists, then stores and commits a new MailFilter with the configured type.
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

public class AddIssueAuthorToMailFilterActionParams
{
	public MailFilterType FilterType { get; set; }
}
public class AddIssueAuthorToMailFilterAction : IssueAction, IRuleAction
{
	readonly AddIssueAuthorToMailFilterActionParams @params;
	readonly ILogger<Rules.RulesInvoker> logger;
	public bool IsQueuable { get; set; } = false;

	public Task AddToQueueAsync()
	{
		return null;
	}

	IMapper mapper;
	public AddIssueAuthorToMailFilterAction(Guid issueId, AddIssueAuthorToMailFilterActionParams _params, DAOContext context, ILogger<Rules.RulesInvoker> logger) :
		base(issueId, context)
	{
		this.@params = _params;
		this.logger = logger;
	}
	public async Task DoActionAsync()
	{
		var issue = (await context.IssueRepository.GetAsync(issueId)).Data.FirstOrDefault();
		if (issue == null)
			throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
		if (string.IsNullOrEmpty(issue.AuthorEmail))
			throw new HttpException("Ticket AuthorEmail cannot be empty!");
		var entry = issue.AuthorEmail.ToLower();
		if (@params.FilterType == MailFilterType.DomainFilter)
		{
			// get domain only
			var domainSplit = entry.Split('@');
			if (domainSplit.Length == 2)
			{
				entry = "@" + domainSplit[1];
			}

		}

		// A duplicate entry throws instead of being ignored, and nothing is added in that case.
		if (await context.MailFilter.Exists(entry))
			throw new HttpException("Mail filter entry must be unique!");

		var mailFilter = new Domain.Entities.Mailboxes.MailFilter()
		{
			Id = Guid.NewGuid(),
			Entry = entry,
			FilterType = @params.FilterType,
		};

		await context.MailFilter.AddAsync(mailFilter);
		await context.CommitAsync();
	}
}
