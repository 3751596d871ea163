/*
 * Removes the link between an asset and a help-desk ticket, records the removal in the ticket's
 * history, and then runs the ticket rules. Handle checks write permission first, then that both
 * the ticket and the asset exist, then rejects confirmed or closed tickets, and each failed check
 * returns early with its own status. The relation delete and the history insert are both queued on
 * the shared DAOContext and written together by one CommitAsync. Only a commit that changes rows
 * triggers the RulesInvoker for the RemovedAssignmentAssetFromIssue event.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelation;
/// <summary>
/// Builds on the generic delete handler with IssueRelation as its entity; the base class supplies
/// the _context and serviceProvider used below.
/// </summary>
public class RemoveAssignmentAssetToIssueCommandHandler : DeleteCommandHandler<RemoveAssignmentAssetToIssueCommand, Pelbefen.Domain.Entities.HelpDesk.IssueRelation> {
    private readonly ICallingUserService callingUserService;
    private readonly DataPermissionService dataPermissionService;
    private readonly IStringLocalizer<SharedResource> localizer;

    public RemoveAssignmentAssetToIssueCommandHandler(
        DAOContext context,
        ICallingUserService callingUserService,
        IMapper mapper,
        IServiceProvider serviceProvider,
        DataPermissionService dataPermissionService,
        IStringLocalizer<SharedResource> localizer) : base(context, mapper, serviceProvider) {
        this.callingUserService = callingUserService;
        this.dataPermissionService = dataPermissionService;
        this.localizer = localizer;
    }

    /// <summary>
    /// Points the base delete handler at the issue relation repository; Handle also calls this
    /// method directly to delete the relation it finds.
    /// </summary>
    protected override ICRUDDAORepository<Pelbefen.Domain.Entities.HelpDesk.IssueRelation> GetCRUDDAORepository() {
        return this._context.IssueRelationRepository;
    }

    public override async Task<ICommandResult> Handle(RemoveAssignmentAssetToIssueCommand request, CancellationToken cancellationToken) {
        // Permission is checked before existence, so a caller without write access gets Forbidden
        // even for an issue ID that does not exist.
        if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, AccessLevel.Write)) {
            return new CommandResult(ResultStatus.Forbidden);
        }
        // Carries the issue ID as the success payload; the not-found branches and the
        // missing-relation branch add their messages to this same object.
        CommandResult result = new (request.IssueId);

        if (!await this._context.IssueRepository.ExistsIssue(request.IssueId)) {
            result.AddErrorMessage("", $"Ticket with ID {request.IssueId} does not exist!");
            result.CommandStatus = ResultStatus.NotFound;
            return result;
        }

        if (!await this._context.AssetRepository.Exists(request.AssetId)) {
            result.AddErrorMessage("", $"Asset with ID {request.AssetId} does not exist!");
            result.CommandStatus = ResultStatus.NotFound;
            return result;
        }

        // The existence check above means this lookup is expected to return the ticket, whose
        // state the confirmed and closed checks then read.
        Issue issue = (await this._context.IssueRepository.GetAsync(request.IssueId)).Data
                .FirstOrDefault();

        if (issue.IsConfirmed()){
            // The localized text keeps a {0} placeholder, which is filled with the ticket number
            // by plain string replacement rather than by string.Format.
            return new CommandResult(ResultStatus.Conflict, this.localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}",issue.Number));
        }
        if (issue.IsClosed()) {
            return new CommandResult(ResultStatus.Conflict, this.localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number));
        }

        // Looks up the relation that joins this specific ticket and asset; when there is no match,
        // the code takes the error branch rather than returning a failure status.
        var dataAccessResult = await this._context.IssueRelationRepository
            .GetIssueAssetRelation(request.IssueId, request.AssetId);

        Pelbefen.Domain.Entities.HelpDesk.IssueRelation? relation = dataAccessResult.Data.FirstOrDefault();

        if (relation != null) {
            // Deletes by relation ID; the change is written only at the CommitAsync below,
            // together with the history record.
            await GetCRUDDAORepository().RemoveAsync(relation.Id);
           var asset = (await this._context.AssetRepository.GetAsync(request.AssetId)).Data
                .FirstOrDefault();

            var issueHistoryService = new IssueHistoryService(this._context, this.callingUserService);

            // The history entry stores both the asset ID and its name, which is why the asset is
            // loaded just above.
            IssueHistory issueHistory = await issueHistoryService.PrepareIssueHistoryDO(
                request.IssueId,
                SystemAttributeCode.IssueAssets,
                request.AssetId,
                asset.Name);


            var attributeDefinition = await _context.AttributeDefinitionDAORepository.GetSystemAttributeBySystemCode(SystemAttributeCode.IssueAssets);
            // Uses the attribute recorded on the relation itself and falls back to the system
            // IssueAssets attribute only when that value is null.
            issueHistory.AttributeDefinitionId = (relation.AttributeId ?? attributeDefinition.Id);

            await this._context.IssueHistoryRepository.AddAsync(issueHistory);
        } else {
            result.AddErrorMessage("", $"Relationship between issue with ID {request.Id} and Asset with ID {request.AssetId} does not exist anymore!");
        }

        // When no relation was found, nothing is pending, so the commit writes zero rows and the
        // rules are skipped; the result then returns carrying its error message.
        if (await this._context.CommitAsync() > 0) {
            EventType eventType = EventType.RemovedAssignmentAssetFromIssue;
            // The rules receive a stub issue that holds only the ID, so any other field they need
            // must be loaded by the rules themselves.
            Issue issueToProcess = new Issue() {
                    Id = request.IssueId
            };
            var rulesInvoker = new RulesInvoker(eventType, issueToProcess, this._context, this.serviceProvider);
            await rulesInvoker.Invoke();
        }
        return result;
    }
}
