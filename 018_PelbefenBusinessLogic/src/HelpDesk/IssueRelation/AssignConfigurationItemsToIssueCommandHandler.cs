/*
 * Links configuration items to a help desk ticket after checking write access, that the ticket
 * exists and is neither confirmed nor closed, and that every item exists and is not already linked
 * under the requested relation context. All items are validated before any row is added, so one
 * bad ID means nothing is written. Each item then gets a relation row and a history entry naming
 * it. The whole batch is saved in one commit at the end, and no rules are invoked.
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
/// Tickets Management -> Ticket -> Configuration Items -> Assign Configuration Items
/// </summary>
public class AssignConfigurationItemsToIssueCommandHandler
    (DAOContext context,
    ICallingUserService callingUserService,
    IMapper mapper,
    DataPermissionService dataPermissionService,
    IStringLocalizer<SharedResource> localizer)
    : CreateCommandHandler<AssignConfigurationItemsToIssueCommand, Domain.Entities.HelpDesk.IssueRelation>(context, mapper)
{
    /// <summary>
    /// Relation rows for the configuration items are added through this repository.
    /// </summary>
    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueRelation> GetCRUDDAORepository()
    {
        return _context.IssueRelationRepository;
    }

    public override async Task<ICommandResult> Handle(AssignConfigurationItemsToIssueCommand request, CancellationToken cancellationToken)
    {
        // Success result with the ticket ID. The NotFound and Conflict exits for items add their
        // error to it.
        CommandResult commandResult = new(request.IssueId);

        // issue.ConfigurationItems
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
        // conflict with its number substituted for {0}.
        if (issue.IsConfirmed())
        {
            return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number));
        }
        if (issue.IsClosed())
        {
            return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number));
        }

        foreach (var configurationItemId in request.ConfigurationItemIds)
        {
            var ciExists = await _context.ConfigurationItemRepository.Exists(configurationItemId);

            if (!ciExists)
            {
                commandResult.AddErrorMessage("", $"Configuration item with ID {configurationItemId} does not exist!");
                commandResult.CommandStatus = ResultStatus.NotFound;
                return commandResult;
            }

            // The duplicate test includes RelationContextId, so an item linked under a different
            // context is not a conflict. It reads only stored rows, so an ID repeated within the
            // request passes.
            var exist = await _context.IssueRelationRepository.ExistsIssueConfigurationItemRelation(request.IssueId, configurationItemId, request.RelationContextId);
            if (exist)
            {
                commandResult.CommandStatus = ResultStatus.Conflict;
                commandResult.AddErrorMessage(configurationItemId.ToString(), $"Configuration item with ID {configurationItemId} is already assigned to ticket with ID {request.IssueId}!");
                return commandResult;
            }
        }

        foreach (var configurationItemId in request.ConfigurationItemIds)
        {
            // The system attribute for ticket configuration items is read once per item, and its
            // ID is stamped on both the relation row and the history entry.
            var attribute = await _context.AttributeDefinitionDAORepository.GetSystemAttributeBySystemCode(SystemAttributeCode.IssueConfigurationItems);
            var dataRelationEntity = new Domain.Entities.HelpDesk.IssueRelation
            {
                Id = Guid.NewGuid(),
                IssueId = request.IssueId,
                ConfigurationItemId = configurationItemId,
                DralaDexId = _context.DralaDexId,
                CreatedDate = DateTime.UtcNow,
                AttributeId = attribute.Id
            };

            await GetCRUDDAORepository().AddAsync(dataRelationEntity);

            // Loaded after validation showed the item exists. Its Name is the value recorded in
            // the history entry.
            var configItem = (await _context.ConfigurationItemRepository.GetAsync(configurationItemId)).Data.FirstOrDefault();
            var history = await new IssueHistoryService(_context, callingUserService).PrepareIssueHistoryDO(request.IssueId, SystemAttributeCode.IssueConfigurationItems, null, null, configurationItemId, configItem.Name);
            history.AttributeDefinitionId = attribute.Id;

            await _context.IssueHistoryRepository.AddAsync(history);
        }

        // One commit saves every link and history entry together. With an empty
        // ConfigurationItemIds there is nothing pending.
        await _context.CommitAsync();

        return commandResult;
    }
}
