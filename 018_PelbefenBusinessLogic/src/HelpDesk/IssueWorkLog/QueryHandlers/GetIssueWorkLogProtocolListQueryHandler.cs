/*
 * Returns protocol rows of work log entries for a set of issues. The caller's work-log access
 * levels are fetched first and passed to the repository as a filter. The resulting rows are
 * wrapped in a DataAccessResult so they reach the caller in the same result shape as other list
 * queries.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Queries;
using Pelbefen.Web.DTO.CMDB.Protocol;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueWorkLog.QueryHandlers;

// ====================== Queries ======================
public class GetIssueWorkLogProtocolListQueryHandler : GetListQueryHandler<GetIssueWorkLogProtocolListQuery, Domain.Entities.HelpDesk.IssueWorkLog> {
  private readonly UserConditionalGroupService conditionalService;
  public GetIssueWorkLogProtocolListQueryHandler(DAOContext context,
      IMapper mapper, UserConditionalGroupService conditionalService)
      : base(context, mapper) {
    this.conditionalService = conditionalService;
  }

  protected override IReadDAORepository<Domain.Entities.HelpDesk.IssueWorkLog> GetReadDAORepository() => _context.IssueWorkLogRepository;

  public override async Task<ICommandResult> Handle(GetIssueWorkLogProtocolListQuery request, CancellationToken cancellationToken) {
    // These levels decide which entries of the requested issues the repository includes.
    var permissions = await conditionalService.GetWorkLogDataAccessLevel();
    return new CommandResult(
    new DataAccessResult<IssueWorkLogProtocolDto>(
    await _context.IssueWorkLogRepository.GetWorkLogProtocolList(request.IssueIds, permissions)
    ));
  }
}
