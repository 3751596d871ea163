/*
 * Starts time tracking on a ticket and stops the calling user's other running work. The ticket is
 * read untracked and rejected if it is missing, confirmed or closed. A new worklog is then saved
 * and committed, and every other running worklog of the user gets its elapsed minutes and stop
 * time written and committed. Stop-work rules fire for each stopped entry, start rules fire for
 * the new one, and listeners are finally told the ticket changed. The order matters: stopped
 * worklogs are persisted before any rule sees them.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Commands;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueWorkLog.CommandHandlers;

public class StartIssueWorkLogCommandHandler
	: CreateCommandHandler<StartIssueWorkLogCommand, Domain.Entities.HelpDesk.IssueWorkLog>
{
	private readonly ICallingUserService userService;
	private readonly ILogger<RulesInvoker> logger;
	private readonly IItemChangeHubService itemChangeHub;
	private readonly IStringLocalizer<SharedResource> localizer;
	public StartIssueWorkLogCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, IStringLocalizer<SharedResource> localizer)
			: base(context, mapper, serviceProvider)
	 {
			userService = serviceProvider.GetService<ICallingUserService>();
		logger = serviceProvider.GetService<ILogger<RulesInvoker>>();
		itemChangeHub = serviceProvider.GetService<IItemChangeHubService>();
 			this.localizer = localizer;
	}

	protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueWorkLog> GetCRUDDAORepository()
	{
		return  _context.IssueWorkLogRepository;
	}
	public override async Task<ICommandResult> Handle(StartIssueWorkLogCommand request, CancellationToken cancellationToken)
	{
		var issueResult = await _context.IssueRepository.GetAsNoTrackingAsync(request.IssueId);
		var issue = issueResult.Data.FirstOrDefault();
		if (issue == null)
			return new CommandResult(Utilities.ResultStatus.NotFound, "Ticket with given id does not exist!");

		// Confirmed and closed tickets accept no new work. Both cases return Conflict, with the
		// ticket number put in place of {0} in the localized text.
		if (issue.IsConfirmed())
			return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number));
		if (issue.IsClosed())
			return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number));

		Domain.Entities.HelpDesk.IssueWorkLog dao = new Domain.Entities.HelpDesk.IssueWorkLog(request);
		dao.CreatedAt = DateTime.Now;
		// A person carried by the command wins; the worklog is assigned to the calling user only
		// when that person is null.
		dao.PersonId ??= userService.UserId;
		dao.WorklogTypeId = request.WorkLogTypeId;

		await GetCRUDDAORepository().AddAsync(dao);

		// The new worklog is committed before the running worklogs are queried, so it can be told
		// apart from the ones to stop by its Id.
		await _context.CommitAsync();

		// stop other activities
		var workLogsInProgress = (await _context.IssueWorkLogRepository.GetAllRunningForUserAsync(userService.UserId)).Data;
		// The worklog just created is excluded by Id, so only earlier entries are stopped.
		foreach (var wl in workLogsInProgress.Where(x => x.Id != dao.Id))
		{
			// Elapsed minutes are counted from CreatedAt, truncated, and then added to WorkDate.
			// For example, created at 10:00, now 10:47:30 and WorkDate 10:00 give WorkTime 47 and
			// WorkStop 10:47.
			wl.WorkTime = (int)(DateTime.Now - wl.CreatedAt).TotalMinutes;
			wl.WorkStop = wl.WorkDate.AddMinutes(wl.WorkTime);
			await GetCRUDDAORepository().EditAsync(wl);
		}
		await _context.CommitAsync();

		// Fire rules
		foreach (var workLog in workLogsInProgress)
		{
			if (workLog.Id != dao.Id)
			{
				logger!.LogDebug($"Work time stopped [{workLog.Id}].");
				var issueDb = (await _context.IssueRepository.GetAsNoTrackingAsync(workLog.IssueId)).Data.FirstOrDefault();
				// Each stopped worklog is paired with its own ticket, which can differ from the
				// ticket being started on.
				await new RulesInvoker(EventType.StopWorkWorklog, new List<BaseModel>() { issueDb!, workLog }, _context, serviceProvider).Invoke();
			}
		}

		// command
		var creationResult = new CommandResult(dao.Id);

		if (creationResult.CommandStatus == Utilities.ResultStatus.OK)
		{
			// rules
			var createdEntityDb = (await _context.IssueWorkLogRepository.GetAsNoTrackingAsync(creationResult.Id!.Value)).Data.FirstOrDefault();
			logger!.LogDebug($"Work time started [{createdEntityDb!.Id}].");
			await new RulesInvoker(EventType.StartNewWorklog, new List<BaseModel>() { issue, createdEntityDb }, _context, serviceProvider).Invoke();
		}

		// The info message is added only when at least one other worklog was actually stopped.
		if (workLogsInProgress.Any(x => x.Id != dao.Id))
		{
			creationResult.AddInfoMessage("", "Other active worklogs have been stopped.");
		}

		await itemChangeHub.NotiffyItemChanged(BusinessObjectType.Incident, issue.Id, ItemChangeType.Update);

		return creationResult;
	}
}
