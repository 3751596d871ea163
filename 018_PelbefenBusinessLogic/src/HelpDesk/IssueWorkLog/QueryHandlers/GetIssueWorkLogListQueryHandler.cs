/*
 * Lists work log entries, either for one issue or across all issues. For a given issue, the caller
 * must first pass a read-permission check on that issue. The query is then filtered by the
 * caller's work-log access levels, and each row is mapped to a DTO whose work type names are
 * translated into the user's language. Without an issue id, the repository's DTO list query is
 * returned as is.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Queries;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueWorkLog.QueryHandlers;

public class GetIssueWorkLogListQueryHandler : GetListQueryHandler<GetIssueWorkLogListQuery, Domain.Entities.HelpDesk.IssueWorkLog> {
  private readonly DataPermissionService dataPermissionService;
  private readonly UserConditionalGroupService conditionalService;

  public GetIssueWorkLogListQueryHandler(DAOContext context,
      IMapper mapper, DataPermissionService dataPermissionService, UserConditionalGroupService conditionalService)
      : base(context, mapper) {
    this.dataPermissionService = dataPermissionService;
    this.conditionalService = conditionalService;
  }

  protected override IReadDAORepository<Domain.Entities.HelpDesk.IssueWorkLog> GetReadDAORepository() => _context.IssueWorkLogRepository;

  public override async Task<ICommandResult> Handle(GetIssueWorkLogListQuery request,
      CancellationToken cancellationToken) {
    // Check if user has access to the issue
    if (request.IssueId.HasValue) {
      // An inaccessible issue ends the request with Forbidden before any work log data is read.
      var hasAccess = await dataPermissionService.IsAccessibleAsync(
          BusinessObjectType.Issue, request.IssueId.Value, AccessLevel.Read);

      if (!hasAccess)
        return new CommandResult(ResultStatus.Forbidden);
    }

    if (request.IssueId.HasValue) {
      var accessLevels = await conditionalService.GetWorkLogDataAccessLevel();

      // The access levels narrow which entries of the issue the repository returns.
      var result = await _context.IssueWorkLogRepository.GetAllAsync(request, request.IssueId.Value, accessLevels);

      return new CommandResult(result.Convert(x => {
        var mapped = mapper.Map<IssueWorkLogDto>(x);
        // Translation runs only when mapping produced a work type. A null Name or FullPathName
        // leaves the translated value null through the ?. operator.
        if (mapped.WorklogType != null) {
          mapped.WorklogType.NameTranslated = x.WorklogType.Name?.GetText(_context.UserLanguage);
          mapped.WorklogType.FullPathNameTranslated = x.WorklogType.FullPathName?.GetText(_context.UserLanguage);
        }

        return mapped;
      }));
    }

    // With no issue id, neither the permission check nor the access levels are applied by this
    // handler.
    return new CommandResult(await _context.IssueWorkLogRepository.GetAllDtoAsync(request));
  }
}
