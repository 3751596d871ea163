/*
 * Stops a worklog on an open ticket and records its end. The ticket must exist and be neither
 * confirmed nor closed. The handler then loads the worklog, copies the command onto it and derives
 * the stop time from start plus minutes. It caps the duration at a configured maximum, saves and
 * commits, runs stop-work rules on a reloaded copy, and notifies listeners that the ticket
 * changed.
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
using Pelbefen.BusinessLogic.Helpers;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Commands;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueWorkLog.CommandHandlers;

public class StopIssueWorkLogCommandHandler
	: UpdateCommandHandler<StopIssueWorkLogCommand, Domain.Entities.HelpDesk.IssueWorkLog>
{
	private readonly ICallingUserService userService;
	private readonly ILogger<RulesInvoker> logger;
	private readonly IStringLocalizer<SharedResource> localizer;
 	private readonly IItemChangeHubService itemChangeHub;

	public StopIssueWorkLogCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider)
			: base(context, mapper, serviceProvider)
	{
		this.userService = serviceProvider.GetService<ICallingUserService>();
		this.logger = serviceProvider.GetService<ILogger<RulesInvoker>>();
		this.localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
		this.itemChangeHub = serviceProvider.GetService<IItemChangeHubService>();
	}

	protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueWorkLog> GetCRUDDAORepository()
	{
		return _context.IssueWorkLogRepository;
	}

	public override async Task<ICommandResult> Handle(StopIssueWorkLogCommand request, CancellationToken cancellationToken)
	{
		var issueResult = await _context.IssueRepository.GetAsNoTrackingAsync(request.IssueId);
		var issue = issueResult.Data.FirstOrDefault();
		if (issue == null)
			return new CommandResult(Utilities.ResultStatus.NotFound, "Ticket with given id does not exist!");
		if (issue.IsConfirmed())
			return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number));
		if (issue.IsClosed())
			return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number));

		// The worklog is loaded through the CRUD repository because it is edited and saved below.
		// A missing worklog returns InternalServerError.
		var worklogResult = await GetCRUDDAORepository().GetAsync(request.Id);
		var dao = worklogResult.Data.FirstOrDefault();

		if (dao == null)
			return new CommandResult(Utilities.ResultStatus.InternalServerError, "Worklog with given id does not exist!");

		dao.Assign(request);
		// The stop time always follows from WorkDate plus WorkTime, so any stop time the command
		// carried is replaced.
		dao.WorkStop = dao.WorkDate.AddMinutes(dao.WorkTime);
		dao.PersonId ??= userService.UserId;

		CommandResult commandResult = new CommandResult(dao.Id);
		// If the configured value is missing or not an integer, TryParse fails and no cap applies.
		// Example: WorkDate 08:00, WorkTime 600 and cap 480 first give a stop of 18:00, which is
		// over 480 minutes. WorkTime then becomes 480, WorkStop becomes 16:00, and an info message
		// reports the limit.
		if (int.TryParse(await _context.Configuration.GetValueByKey(ConfigurationKey.WorkLogMaxContinousWorkEntryMinutesClosing), out int maxMinutes))
		{
			if (dao.WorkStop - dao.WorkDate > TimeSpan.FromMinutes(maxMinutes))
			{
				dao.WorkTime = maxMinutes;
				dao.WorkStop = dao.WorkDate.AddMinutes(dao.WorkTime);
				commandResult.AddInfoMessage("", localizer["Work time has been descreased to the max value: {0} minutes!", maxMinutes]);
			}
		}

		await GetCRUDDAORepository().EditAsync(dao);
		await _context.CommitAsync();

		if (commandResult.CommandStatus == Utilities.ResultStatus.OK)
		{
			// Rules receive a fresh untracked copy of the saved worklog together with the ticket.
			var editedEntityDb = (await _context.IssueWorkLogRepository.GetAsNoTrackingAsync(commandResult.Id.Value)).Data.FirstOrDefault();
			logger!.LogDebug($"Work time stopped [{editedEntityDb!.Id}].");
			await new RulesInvoker(EventType.StopWorkWorklog, new List<BaseModel>() { issue, editedEntityDb }, _context, iss).Invoke();
		}

		// Notification comes last, after the commit and the rules.
		await itemChangeHub.NotiffyItemChanged(BusinessObjectType.Incident, issue.Id, ItemChangeType.Update);

		return commandResult;
	}
}
