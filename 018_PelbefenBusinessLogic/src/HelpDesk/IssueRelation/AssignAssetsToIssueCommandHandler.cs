/*
 * Links a set of assets to a help desk ticket after checking write access, that the ticket exists
 * and is neither confirmed nor closed, and that every asset exists and is not yet linked to it.
 * The whole list is validated before anything is written, so a failure on any asset leaves the
 * ticket unchanged. Each asset then gets a relation row and a history entry, which are committed
 * together on the shared context. Every commit that writes rows fires the asset-assigned rules for
 * the ticket.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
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
/// Tickets Management -> Ticket -> Assets -> Assign Assets
/// </summary>
public class AssignAssetsToIssueCommandHandler(
    DAOContext context,
    ICallingUserService callingUserService,
    IMapper mapper,
    IServiceProvider serviceProvider,
    DataPermissionService dataPermissionService,
    IStringLocalizer<SharedResource> localizer)
    : CreateCommandHandler<AssignAssetsToIssueCommand, Domain.Entities.HelpDesk.IssueRelation>(context, mapper, serviceProvider)
{

    /// <summary>
    /// Relation rows are added through this repository, and Handle reaches it by calling this
    /// override.
    /// </summary>
    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueRelation> GetCRUDDAORepository()
    {
        return _context.IssueRelationRepository;
    }
    public override async Task<ICommandResult> Handle(AssignAssetsToIssueCommand request, CancellationToken cancellationToken)
    {
        // Success result carrying the ticket ID. The early exits below either add an error to it
        // or return a new result.
        CommandResult commandResult = new(request.IssueId);

        // issue assets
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
        // Confirmed is tested before closed, so a ticket that is both reports the confirmed
        // conflict. The localized template has its {0} replaced by the ticket number; for example,
        // number 105 gives "Ticket with number 105 is already confirmed!" when the translation
        // keeps the placeholder.
        if (issue.IsConfirmed())
        {
            return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number));
        }
        if (issue.IsClosed())
        {
            return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number));
        }

        foreach (var assetId in request.AssetIds)
        {
            var assetExists = await _context.AssetRepository.Exists(assetId);

            if (!assetExists)
            {
                commandResult.AddErrorMessage("", $"Asset with ID {assetId} does not exist!");
                commandResult.CommandStatus = ResultStatus.NotFound;
                return commandResult;
            }

            // The check looks only at stored relations, so an ID repeated within AssetIds passes
            // here both times.
            var exist = _context.IssueRelationRepository.ExistsIssueAssetRelation(request.IssueId, assetId);
            if (exist)
            {
                commandResult.CommandStatus = ResultStatus.Conflict;
                commandResult.AddErrorMessage(assetId.ToString(), $"Asset with ID {assetId} is already assigned to issue with ID {request.IssueId}!");
                return commandResult;
            }
        }

        // Reached only when every asset passed validation. An empty AssetIds skips both loops and
        // returns success without committing.
        foreach (var assetId in request.AssetIds)
        {
            var attribute = await _context.AttributeDefinitionDAORepository.GetSystemAttributeBySystemCode(SystemAttributeCode.IssueAssets);
            var dataRelationEntity = new Domain.Entities.HelpDesk.IssueRelation
            {
                Id = Guid.NewGuid(),
                IssueId = request.IssueId,
                AssetId = assetId,
                DralaDexId = _context.DralaDexId,
                CreatedDate = DateTime.UtcNow,
                AttributeId = attribute.Id
            };

            await GetCRUDDAORepository().AddAsync(dataRelationEntity);

            var AssetName = await _context.AssetRepository.GetAssetName(assetId);
            var history = await new IssueHistoryService(_context, callingUserService).PrepareIssueHistoryDO(request.IssueId, SystemAttributeCode.IssueAssets, null, null, assetId, AssetName);
            history.AttributeDefinitionId = attribute.Id;

            await _context.IssueHistoryRepository.AddAsync(history);

            // Committing per asset saves each link together with its history entry. The rules run
            // once per asset whose commit wrote rows, and a result of 0 skips them.
            var result = await _context.CommitAsync();
            if (result > 0)
            {
                // The rules receive a new Issue that carries only the ticket ID, not the entity
                // loaded above.
                await new RulesInvoker(Shared.EventType.AssignedAssetToIssue, new Domain.Entities.HelpDdesk.Issue { Id = request.IssueId }, _context, serviceProvider).Invoke();
            }
        }

        return commandResult;
    }
}
