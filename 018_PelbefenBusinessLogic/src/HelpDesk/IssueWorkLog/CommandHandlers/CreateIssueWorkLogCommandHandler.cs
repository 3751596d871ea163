/*
 * Creates a work log entry for an existing issue and returns a result carrying the new entry's id.
 * Handle loads the issue and rejects entries for issues that are confirmed or closed. It applies
 * configuration-driven checks, then builds the entity from either a duration or a start/stop pair
 * and adjusts its billable time. Only after the insert is committed does it reload the entry, run
 * the RegisteredNewWorklog rules on a second context and raise an issue-changed notification.
 * Reordering those last steps would let the rules and listeners see data that is not yet stored.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Queries;
using Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueWorkLog.CommandHandlers;

public class CreateIssueWorkLogCommandHandler : CreateCommandHandler<CreateIssueWorkLogCommand, Pelbefen.Domain.Entities.HelpDesk.IssueWorkLog> {
  private readonly Microsoft.Extensions.Localization.IStringLocalizer<UpdateIssueCommandHandler> localizer1;

  private readonly DAOContextFactory contextFactory;
  private readonly ICallingUserService userService;
  private readonly ILogger<RulesInvoker> logger;
  private readonly IStringLocalizer<Pelbefen.BusinessLogic.Common.SharedResource> localizer;
  private readonly IItemChangeHubService itemChangeHub;

  /// <summary>
  /// Each service is resolved from the provider with GetService, which yields null when a service
  /// is not registered. Such a null only fails later, when the field is used.
  /// </summary>
  public CreateIssueWorkLogCommandHandler(DAOContext context, DAOContextFactory contextFactory, IMapper mapper, IServiceProvider serviceProvider)
      : base(context, mapper, serviceProvider) {
    this.contextFactory = contextFactory;
    this.userService = serviceProvider.GetService<ICallingUserService>();
    this.logger = serviceProvider.GetService<ILogger<RulesInvoker>>();
    this.localizer = serviceProvider.GetService<IStringLocalizer<Pelbefen.BusinessLogic.Common.SharedResource>>();
    this.itemChangeHub = serviceProvider.GetService<IItemChangeHubService>();
  }

  protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueWorkLog> GetCRUDDAORepository() => _context.IssueWorkLogRepository;
  public override async Task<ICommandResult> Handle(CreateIssueWorkLogCommand request, CancellationToken cancellationToken) {
    // FirstOrDefault turns an unknown id into null, so a missing issue becomes a NotFound result
    // instead of an exception.
    var issue = (await _context.IssueRepository.GetAsync(request.IssueId)).Data.FirstOrDefault();
    if (issue == null)
      return new CommandResult(ResultStatus.NotFound, "Ticket with given id does not exist!");

    // The localized text is filled by replacing the literal "{0}" with the issue number rather
    // than by string.Format. Confirmation is tested before closure, so an issue in both states
    // reports the confirmed message.
    if (issue.IsConfirmed())
      return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"]
          .Value
          .Replace("{0}", issue.Number));

    if (issue.IsClosed())
      return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"]
          .Value
          .Replace("{0}", issue.Number));

    var isRequired =
        await _context.Configuration.GetBoolValue(ConfigurationKey.WorkLogEntryRequiredWorkLogType);

    // A missing work log type is rejected only while the WorkLogEntryRequiredWorkLogType setting
    // is true.
    if (isRequired && request.WorklogTypeId == null) {
      return new CommandResult(ResultStatus.BadRequest, localizer["Worklog type is required!"].Value);
    }

    // The id is generated here, so it is known before the commit. PersonId falls back to the
    // calling user when the request names no person.
    var dao = new Domain.Entities.HelpDesk.IssueWorkLog()
    {
      Id = Guid.NewGuid(),
      CreatedAt = DateTime.Now,
      PersonId = request.PersonId ?? this.userService.UserId,
      WorklogTypeId = request.WorklogTypeId,
      Description = request.Description,
      IssueId = request.IssueId
    };

    // Determine work time (and if we Work time or work start/stop)
    if (request.WorkTime > 0) {
      // A positive WorkTime takes precedence over start/stop values. For example, WorkTime 90 with
      // WorkDate 10:00 gives WorkStop 11:30, and a missing WorkDate becomes the current local
      // time.
      dao.WorkTime = request.WorkTime;
      dao.WorkDate = request.WorkDate ?? DateTime.Now;
      dao.WorkStop = dao.WorkDate.AddMinutes(dao.WorkTime);
    }
    else if (request.WorkDate != null && request.WorkStop != null) {
      // The duration is derived and truncated to whole minutes: 10:00 to 10:45:30 gives 45. If
      // neither branch applies, the work fields keep their defaults.
      dao.WorkDate = request.WorkDate.Value;
      dao.WorkStop = request.WorkStop.Value;
      dao.WorkTime = (int)(dao.WorkStop.Value - dao.WorkDate).TotalMinutes;
    }

    dao.DralaDexId = _context.DralaDexId;

    // The billable time from the request is the starting value, and the rounding below may replace
    // it.
    dao.WorkTimeToBilling = request.GetWorkTimeToBilling();

    dao.OrganizationContractBillingRateUnitMultiplierId = request.OrganizationContractBillingRateUnitMultiplierId;

    // bool.Parse accepts only "true" or "false", ignoring case, and throws on any other stored
    // value. A missing setting falls back to "false".
    if (bool.Parse(await _context.Configuration.GetValueByKey(ConfigurationKey.AbilityToEnterWorkTimeToBilling, "false"))) {
      // Use organization-specific billing rounding
      var orgId = await _context.IssueRepository.GetIssueReporterOrganizationId(request.IssueId);
      if (orgId != null) {
        // The rounding step comes from the reporter organization's first hourly billing rate. It
        // is skipped when the issue has no reporter organization or that rate has no rounding
        // value.
        var roundTo = await _context.OrganizationContractBillingRateRepository
          .GetFirstHourlyBillingRoundedForOrganization(orgId.Value);
        if (roundTo != null)
          dao.WorkTimeToBilling = dao.WorkTimeToBilling.RoundMinutes(roundTo.Value);
      }
    }

    // Unless the setting allows it, the entry may not last longer than the issue has existed,
    // minus five minutes. For an issue created 60 minutes ago the limit is 55 minutes, so a
    // 56-minute entry is rejected. When WorkStop is null the lifted comparison is false and the
    // check passes.
    if (!bool.Parse(await _context.Configuration.GetValueByKey(
        ConfigurationKey.AllowWorkLogEntryExceedingIssueDuration, "false"))) {
      var workTime = dao.WorkStop - dao.WorkDate;
      var issueTime = DateTime.Now - issue.CreatedDate;
      if (workTime > issueTime!.Value.Add(-TimeSpan.FromMinutes(5))) {
        return new CommandResult(ResultStatus.UnprocessableEntity, "Work time cannot be greater than issue duration!");
      }
    }

    // The fallback "null" does not parse, so the limit applies only when a number is configured.
    // For example, with 480 an entry of 8 h 30 min is rejected.
    if (int.TryParse(await _context.Configuration.GetValueByKey(ConfigurationKey.WorkLogMaxContinousWorkEntryMinutesClosing, "null"), out var maxContinousTimeMinutes)) {
      var workTime = dao.WorkStop - dao.WorkDate;
      var maxTime = TimeSpan.FromMinutes(maxContinousTimeMinutes);
      // Convert configured minutes into a TimeSpan
      if (workTime > maxTime) {
        return new CommandResult(ResultStatus.UnprocessableEntity,
            localizer["Work time cannot be greater than {0} minutes!"].Value.Replace("{0}", maxContinousTimeMinutes.ToString()));
      }
    }
    // Nothing is persisted until every validation above has passed. Every rejection returns before
    // this point.
    await this.GetCRUDDAORepository().AddAsync(dao);

    await _context.CommitAsync();

    var creationResult = new CommandResult(dao.Id);

    //rule invokem
    if (creationResult.CommandStatus == ResultStatus.OK) {

      // The entry is read back after the commit, so the rules receive the stored entity rather
      // than the in-memory object.
      var worklog = (await _context.IssueWorkLogRepository.GetAsync(creationResult.Id!.Value)).Data[0];

      // The rules run on a separate context built for the same DralaDexId. It is disposed when
      // this block ends.
      using var context2 = contextFactory.CreateContextForHorizon(_context.DralaDexId);

      logger.LogDebug($"Work time registered [{worklog.Id}].");
      await new RulesInvoker(EventType.RegisteredNewWorklog,
          new System.Collections.Generic.List<BaseModel> { issue, worklog },
          context2, serviceProvider).Invoke();
    }

    // The notification is raised for the parent issue, and it is sent even when the rule block did
    // not run.
    await itemChangeHub.NotiffyItemChanged(BusinessObjectType.Issue, issue.Id, ItemChangeType.Update);

    return creationResult;
  }
}
