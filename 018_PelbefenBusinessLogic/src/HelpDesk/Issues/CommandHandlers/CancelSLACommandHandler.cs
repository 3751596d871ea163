/*
 * Cancels one SLA record on an issue, provided the caller can read that issue. A Completed SLA is
 * refused with Conflict. Otherwise its status becomes Cancelled and a matching history row is
 * added, and both are saved in one commit.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers;

public class CancelSLACommandHandler : IRequestHandler<CancelSLACommand, ICommandResult>
{
    private readonly DAOContext context;
    private readonly DataPermissionService dataPermissionService;

    public CancelSLACommandHandler(DAOContext context, DataPermissionService dataPermissionService)
    {
        this.context = context;
        this.dataPermissionService = dataPermissionService;
    }

    public async Task<ICommandResult> Handle(CancelSLACommand request, CancellationToken cancellationToken)
    {
        var issueSLADAO = await context.IssueSLARepository.GetAsync(request.SlaId);
        var sla = issueSLADAO.Data.FirstOrDefault();

        // The permission check targets the SLA's issue at Read level.
        if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, sla.IssueId, AccessLevel.Read))
        {
            return new CommandResult(ResultStatus.Forbidden);
        }

        // Only Completed is refused, so an SLA that is already Cancelled passes and gets a second
        // Cancelled history row.
        if (sla.SLAStatus == IssueSLAStatus.Completed)
        {
            return new CommandResult() { CommandStatus = ResultStatus.Conflict, };
        }

        sla.SLAStatus = IssueSLAStatus.Cancelled;
        await context.IssueSLARepository.EditAsync(sla);

        // The history row records the new status and timestamp; DralaDexId is copied from the
        // context and CreatedDate uses local server time.
        var slaHistory = new IssueSLAHistory();
        slaHistory.Id = Guid.NewGuid();
        slaHistory.DralaDexId = context.DralaDexId;
        slaHistory.SLAStatus = IssueSLAStatus.Cancelled;
        slaHistory.CreatedDate = DateTime.Now;
        slaHistory.IssueSLAId = sla.Id;
        await context.IssueSLAHistoryRepository.AddAsync(slaHistory);

        // A single commit saves both the SLA edit and its history row.
        await context.CommitAsync();

        return new CommandResult() { CommandStatus = ResultStatus.OK, };
    }
}
