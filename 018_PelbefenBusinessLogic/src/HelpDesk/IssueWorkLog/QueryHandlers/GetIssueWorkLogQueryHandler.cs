/*
 * Fetches a single work log entry; the base query handler does all the work, using the repository
 * supplied here.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueWorkLog.QueryHandlers;

// ====================== Queries ======================
public class GetIssueWorkLogQueryHandler : GetQueryHandler<GetIssueWorkLogQuery, Domain.Entities.HelpDesk.IssueWorkLog> {
  public GetIssueWorkLogQueryHandler(DAOContext context,
      IMapper mapper) : base(context, mapper) {
  }

  /// <summary>
  /// This repository is where the base handler reads the entry from.
  /// </summary>
  protected override IReadDAORepository<Domain.Entities.HelpDesk.IssueWorkLog> GetReadDAORepository() => _context.IssueWorkLogRepository;
}
