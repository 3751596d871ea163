/*
 * Links cost centers to a help desk ticket after checking write access, that the ticket exists and
 * is neither confirmed nor closed, and that every cost center exists and is not already linked
 * under the requested relation context. The whole list is validated before any row is added. Each
 * cost center then gets a relation row and a history entry whose text combines its number and
 * name. Everything is saved in one commit at the end, and no rules are invoked.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using MediatR;
using Microsoft.Extensions.Localization;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelation;

/// <summary>
/// Tickets Management -> Ticket -> Cost Centers -> Assign Cost Centers
/// </summary>
public class AssignCostCentersToIssueCommandHandler(
    DAOContext context,
    ICallingUserService callingUserService,
    IMapper mapper,
    DataPermissionService dataPermissionService,
    IStringLocalizer<SharedResource> localizer)
    : CreateCommandHandler<AssignCostCentersToIssueCommand, Domain.Entities.HelpDesk.IssueRelation>(context, mapper)
{
    /// <summary>
    /// Relation rows for the cost centers are added through this repository.
    /// </summary>
    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueRelation> GetCRUDDAORepository()
    {
        return _context.IssueRelationRepository;
    }

    public override async Task<ICommandResult> Handle(AssignCostCentersToIssueCommand request, CancellationToken cancellationToken)
    {
        CommandResult commandResult = new(request.IssueId);

        // issue.CostCenters
        if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, AccessLevel.Write))
            return new CommandResult(ResultStatus.Forbidden);

        var exists = await _context.IssueRepository.ExistsIssue(request.IssueId);

        if (!exists)
        {
            commandResult.AddErrorMessage("", $"Ticket with ID {request.IssueId} does not exist!");
            commandResult.CommandStatus = ResultStatus.NotFound;
            return commandResult;
        }

        var issue = (await _context.IssueRepository.GetAsync(request.IssueId)).Data.FirstOrDefault();
        // Confirmed is tested before closed, so a ticket in both states reports the confirmed
        // conflict, with its number replacing {0} in the localized text.
        if (issue.IsConfirmed())
        {
            return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number));
        }
        if (issue.IsClosed())
        {
            return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number));
        }

        foreach (var costCenterId in request.CostCenterIds)
        {
            var costCenterExists = await _context.CostCenterRepository.Exists(costCenterId);

            if (!costCenterExists)
            {
                commandResult.AddErrorMessage("", $"Cost center with ID {costCenterId} does not exist!");
                commandResult.CommandStatus = ResultStatus.NotFound;
                return commandResult;
            }

            // The duplicate test also uses the relation context and reads only stored rows, so a
            // cost center repeated within CostCenterIds passes validation twice.
            var exist = _context.IssueRelationRepository.ExistsIssueCostCenterRelation(request.IssueId, costCenterId, request.RelationContextId);
            if (exist)
            {
                commandResult.CommandStatus = ResultStatus.Conflict;
                // Conflict errors are keyed by the cost center ID, whereas NotFound errors use an
                // empty key.
                commandResult.AddErrorMessage(costCenterId.ToString(), $"Cost center with ID {costCenterId} is already assigned to issue with ID {request.IssueId}!");
                return commandResult;
            }
        }

        foreach (var costCenterId in request.CostCenterIds)
        {
            var dataRelationEntity = new Domain.Entities.HelpDesk.IssueRelation
            {
                Id = Guid.NewGuid(),
                IssueId = request.IssueId,
                CostCenterId = costCenterId,
                DralaDexId = _context.DralaDexId,
                CreatedDate = DateTime.UtcNow
            };

            await GetCRUDDAORepository().AddAsync(dataRelationEntity);

            // The cost center is loaded after validation showed it exists, so its number and name
            // are available for the history text.
            var costCenter = (await _context.CostCenterRepository.GetAsync(costCenterId)).Data.FirstOrDefault();
            // The history value reads "[Number] Name"; for example, number 4100 and name Sales
            // give "[4100] Sales".
            var history = await new IssueHistoryService(_context, callingUserService).PrepareIssueHistoryDO(request.IssueId, SystemAttributeCode.IssueCostCenters, null, null, costCenterId,
                "[" + costCenter.Number + "] " + costCenter.Name
                );
            await _context.IssueHistoryRepository.AddAsync(history);
        }

        // A single commit saves all links and history entries together. An empty list reaches here
        // with nothing added.
        await _context.CommitAsync();

        return commandResult;
    }
}
