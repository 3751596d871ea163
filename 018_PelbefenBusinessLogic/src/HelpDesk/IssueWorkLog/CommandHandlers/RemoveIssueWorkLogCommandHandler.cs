/*
 * Deletes a work log entry through the base delete handler and then tries to remove the matching
 * time entry in an external system. The entry is read first, because its external time entry id is
 * needed after the base handler has deleted the row. Any failure on the external side is
 * swallowed, so the caller always gets the local delete result.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueWorkLog.CommandHandlers;

// ====================== Commands ======================
public class RemoveIssueWorkLogCommandHandler : DeleteCommandHandler<RemoveIssueWorkLogCommand, Domain.Entities.HelpDesk.IssueWorkLog> {

  private readonly ICallingUserService userService;

  public RemoveIssueWorkLogCommandHandler(DAOContext context,
      IMapper mapper, ICallingUserService userService) : base(context, mapper) {
    this.userService = userService;
  }

  protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueWorkLog> GetCRUDDAORepository() => _context.IssueWorkLogRepository;

  public override async Task<ICommandResult> Handle(RemoveIssueWorkLogCommand request,
      CancellationToken cancellationToken) {
    // Data[0] throws when no entry has this id, and that happens before anything is deleted.
    var worklog = (await _context.IssueWorkLogRepository.GetAsync(request.Id)).Data[0];
    var result = await base.Handle(request, cancellationToken);

    try {
      // Redmine handle
      using var redmineClient = await RedmineApiClient.CreateDefaultAsync(_context, userService.RedmineUserId);
      // A null client means no external client could be created for the calling user's id, and the
      // external step is skipped.
      if (redmineClient != null) {
        // int.Parse throws on an empty or non-numeric id. The catch below absorbs that along with
        // any client error.
        await redmineClient.DeleteTimeEntry(int.Parse(worklog.RedmineTimeEntryId));
      }
    }
    catch (Exception) {
      // ignored
    }

    return result;
  }
}
