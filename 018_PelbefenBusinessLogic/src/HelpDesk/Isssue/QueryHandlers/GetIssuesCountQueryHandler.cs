/*
 * Counts the issues that match a request for the calling user and returns the number through a
 * DataAccessResult that carries no rows. The caller's issue access levels are fetched first, and
 * the non-agent flag is passed positionally as the third argument. The count is stored with
 * SetTotalCount, so callers read it as the total count, and the status is set to OK explicitly.
 */
using AutoMapper;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Isssue.QueryHandlers;

public class GetIssuesCountQueryHandler(DAOContext context, ICallingUserService callingUserService, UserConditionalGroupService userConditionalGroupService, IMapper mapper) : GetQueryHandler<GetIssuesCountQuery, Issue>(context, mapper)
{
    private readonly DAOContext context = context;
    private readonly ICallingUserService callingUserService = callingUserService;
    private readonly UserConditionalGroupService userConditionalGroupService = userConditionalGroupService;

    /// <summary>
    /// Required by the GetQueryHandler base; Handle below queries the repository through the
    /// context passed to the constructor.
    /// </summary>
    protected override IReadDAORepository<Issue> GetReadDAORepository()
    {
        return _context.IssueRepository;
    }

    public override async Task<ICommandResult> Handle(GetIssuesCountQuery request, CancellationToken cancellationToken)
    {
        var issueAccessLevels = await userConditionalGroupService.GetIssueDataAccessLevels();
        var count = await context.IssueRepository.CountAsync(request, callingUserService.UserId, !callingUserService.UserIsAgent(), issueAccessLevels);
        // The ReportDataDto type argument only shapes the result; no items are added, so the count
        // is the only payload.
        var dataAccessResult = new DataAccessResult<Web.DTO.Reports.ReportData.ReportDataDto>()
        {
        };

        dataAccessResult.SetTotalCount(count);

        return new CommandResult(dataAccessResult) { CommandStatus = Utilities.ResultStatus.OK };
    }
}
