/*
 * Edits a worklog's times, type, description, person and billing data. The handler loads the
 * worklog, enforces the configured type requirement, and derives start, stop and minutes from
 * whichever fields the command supplies. It can round the billable time by the reporter
 * organization's rate, then saves and commits. Afterwards it tries to push the new duration to the
 * linked time entry through RedmineApiClient, a step that never changes the returned result.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Extensions.Redmine;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueWorkLog.CommandHandlers;

public class UpdateIssueWorkLogCommandHandler
	: UpdateCommandHandler<UpdateIssueWorkLogCommand, Domain.Entities.HelpDesk.IssueWorkLog>
{
	private readonly ICallingUserService userService;
	private readonly IStringLocalizer<SharedResource> localizer;

	public UpdateIssueWorkLogCommandHandler(DAOContext context, IMapper mapper, ICallingUserService userService, IServiceProvider serviceProvider)
			: base(context,mapper)
 	{
		this.userService = userService;
		this.localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
	}

	protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueWorkLog> GetCRUDDAORepository()
	{
		return  _context.IssueWorkLogRepository;
	}

	public override async Task<ICommandResult> Handle(UpdateIssueWorkLogCommand request, CancellationToken cancellationToken)
	{
		var daoResult =  await GetCRUDDAORepository().GetAsync(request.Id);

		// An unknown Id returns the empty repository result as is.
		if(daoResult.Data.Count == 0)
		{
			return new CommandResult(daoResult);
		}

		var worklog = daoResult.Data[0];

		// The worklog type is required only when the configuration says so; the default is false.
		if (await _context.Configuration.GetBoolValue(ConfigurationKey.WorkLogEntryRequiredWorkLogType, false) && !request.WorklogTypeId.HasValue)
		{
			return new CommandResult(Utilities.ResultStatus.BadRequest, localizer["Worklog type is required!"].Value);
		}

		if (request.WorkDate.HasValue)
		{
			worklog.WorkDate = request.WorkDate.Value;
		}

		// A positive WorkTime takes precedence and sets the stop from the possibly updated
		// WorkDate. Otherwise a WorkDate plus WorkStop pair sets the minutes, so 09:15 to 10:05
		// gives 50. With neither, the stored times stay as they are.
		if (request.WorkTime > 0 )
		{
			 worklog.WorkStop = worklog.WorkDate.AddMinutes(request.WorkTime);
			 worklog.WorkTime = request.WorkTime;
		}
		else if (request.WorkDate.HasValue)
		{
			if (request.WorkStop.HasValue)
			{
				worklog.WorkDate = request.WorkDate.Value;
				worklog.WorkStop = request.WorkStop.Value;
				worklog.WorkTime = (int)(worklog.WorkStop.Value - worklog.WorkDate).TotalMinutes;
			}
		}

		// These fields are overwritten unconditionally, so a null in the command sets them to
		// null.
		worklog.WorklogTypeId = request.WorklogTypeId;
		worklog.Description = request.Description;
		worklog.PersonId = request.PersonId;

  		worklog.WorkTimeToBilling = request.GetWorkTimeToBilling();
		worklog.OrganizationContractBillingRateUnitMultiplierId = request.OrganizationContractBillingRateUnitMultiplierId;

		// Rounding applies only when this setting reads true; the default text is "false".
		var enableWorkTimeToBillingString = await _context.Configuration.GetValueByKey(ConfigurationKey.AbilityToEnterWorkTimeToBilling, "false");
		if (bool.Parse(enableWorkTimeToBillingString))
		{
			// Rounding needs both a reporter organization and an hourly rate that has a rounding
			// value. If either is missing, the billable time from the command stands.
			var reporterOrganizationId = await _context.IssueRepository.GetIssueReporterOrganizationId(request.IssueId);
			if (reporterOrganizationId != null)
			{
				var orgRoundMinutes = await _context.OrganizationContractBillingRateRepository.GetFirstHourlyBillingRoundedForOrganization(reporterOrganizationId.Value);
				if (orgRoundMinutes != null)
				{
					worklog.WorkTimeToBilling = worklog.WorkTimeToBilling.RoundMinutes(orgRoundMinutes.Value);
				}
			}
		}

		await GetCRUDDAORepository().EditAsync(worklog);
		await _context.CommitAsync();

		// The result is built from the load done at the start, not from the saved state.
		CommandResult commandResult = new CommandResult(daoResult);

		// The push to the remote time entry is best effort. Any exception, including an unparsable
		// RedmineTimeEntryId, is swallowed after the local commit.
		try
		{
			var worklogNewResult = await  _context.IssueWorkLogRepository.GetAsync(request.Id);
			var worklogNew = worklogNewResult.Data[0];

			using var redmineClient = await RedmineApiClient.CreateDefaultAsync(_context, userService.RedmineUserId);
			if (redmineClient is not null)
			{
				// A zero duration is sent as one minute, and minutes are converted to fractional
				// hours, so 90 gives 1.5.
				int timeInMinutes = worklog.WorkTime == 0 ? 1 : worklog.WorkTime;

				var redmineUpdateTimeEntry = new UpdateWorklogRedmineDto
				{
					hours = timeInMinutes / 60f,
				};

				await redmineClient.UpdateTimeEntry(int.Parse(worklogNew.RedmineTimeEntryId), redmineUpdateTimeEntry);
			}
		}
		catch (Exception)
		{
			// ignored
		}

		return commandResult;
	}
}
