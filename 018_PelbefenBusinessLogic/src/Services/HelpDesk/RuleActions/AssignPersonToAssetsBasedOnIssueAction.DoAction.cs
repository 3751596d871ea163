/*
 * Runs as a help-desk rule action. It picks a person from the issue, either the author or the
 * reporter, and assigns that person as ManagedBy to each asset linked to the issue. It then copies
 * mapped date attributes from the issue onto those assets. When a protocol is selected, it builds
 * an asset protocol document, attaches it to the issue and records the change in issue history.
 * All steps share the one DAOContext passed in, and only the protocol step calls CommitAsync. A
 * missing person or an issue with no assets ends the run before any of these steps.
 */
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Microsoft.Extensions.Logging;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

/// <summary>
/// The issue, rule, action and workflow node ids, together with the context, are handed to the
/// IssueAction base, which the history step reads back as ruleActionId, ruleId and workflowNodeId.
/// </summary>
public class AssignPersonToAssetsBasedOnIssueAction(
    Guid issueId,
    AssignPersonToAssetsBasedOnIssueActionParams _params,
    DAOContext context,
    IServiceProvider serviceProvider,
    ICallingUserService callingUserService,
    Guid? ruleId = null,
    Guid? actionId = null,
    Guid? workflowNodeId = null) : IssueAction(issueId, ruleId, actionId, workflowNodeId, context), IRuleAction
{
    private readonly ILogger<AssignPersonToAssetsBasedOnIssueAction> logger = serviceProvider.GetService<ILogger<AssignPersonToAssetsBasedOnIssueAction>>();
    private readonly IServiceProvider serviceProvider = serviceProvider;
    private readonly ICallingUserService callingUserService = callingUserService;

    /// <summary>
    /// The action is not queued, so AddToQueueAsync completes at once without doing any work.
    /// </summary>
    public bool IsQueuable { get; set; } = false;

    public Task AddToQueueAsync()
        => Task.CompletedTask;

    public async Task DoActionAsync()
    {
        Guid? relatedpersonId;
        // A value of 0 selects the issue author, 1 selects the reporter, and any other value also
        // uses the reporter.
        if (_params.PersonAssignToIssueInContext == 0)
            relatedpersonId = await context.IssueRepository.GetIssueAuthorId(issueId);
        else if (_params.PersonAssignToIssueInContext == 1)
            relatedpersonId = await context.IssueRepository.GetIssueReporterId(issueId);
        else
            relatedpersonId = await context.IssueRepository.GetIssueReporterId(issueId);

        // Without a person there is nothing to assign or put in the protocol, so the action stops
        // here.
        if (relatedpersonId is null)
            return;

        var relatedAssetIds = await context.IssueRepository.GetAssetIds(issueId);
        if (!relatedAssetIds.Any())
            return;

        foreach (var assetId in relatedAssetIds)
        {
            var assetPersonService = new AssetManagementService(context, serviceProvider);

            // Org structure, location structure, location and cost center come from the person's
            // first entries. These lookups sit outside the try, so if one of them fails the whole
            // action ends.
            var assigneDTO = new AssignPersonToAssetCommand
            {
                Id = assetId,
                PersonId = relatedpersonId.Value,
                OrganizationalStructureId = await context.PersonDAORepository.GetFirstOrganizationalStructureId(relatedpersonId.Value),
                LocationStructureId = await context.PersonDAORepository.GetFirstLocationStructureId(relatedpersonId.Value),
                Location = await context.PersonDAORepository.GetFirstPersonLocation(relatedpersonId.Value),
                CostCenter = await context.PersonDAORepository.GetFirstPersonCostCenter(relatedpersonId.Value),
                Type = AssestAssigneePersonType.ManagedBy,
            };

            // A failed assignment is only logged and the loop moves on, so one bad asset does not
            // block the rest.
            try
            {
                await assetPersonService.AssignPersonToAsset(assigneDTO);
            }
            catch (Exception e)
            {
                logger.LogError(e.Message);
            }
        }

        // Mapping starts only after every asset has been assigned, and it walks the same asset
        // list.
        if (_params.Mappings?.Any() == true)
        {
            foreach (var assetId in relatedAssetIds)
            {
                await MapIssueAttributesToAssetAttributes(assetId, issueId, _params.Mappings);
            }
        }

        if (_params.SelectedProtocolId.HasValue)
        {
            // The protocol uses the configured default application language, falling back to 1
            // when no value is set.
            var languageId = (LanguageCode)await context.Configuration.GetIntValue(ConfigurationKey.LocalizationApplicationDefaultLanguage, 1);
            var builder = new AsssetProtocolBuilder(context, callingUserService, serviceProvider, logger, _params.SelectedProtocolId!.Value, lang: languageId, assetIds: relatedAssetIds, personIds: [relatedpersonId.Value], productIds: []);
            await builder.BuidAsync();
            var attachmentId = await builder.SaveAsync();
            // The saved file is attached to the issue. The returned attribute change becomes a
            // history entry tagged with this rule, action and workflow node, which is stored and
            // then committed.
            var attributeChange = await new IssueRelationService(context, callingUserService, serviceProvider).AddFileAttachmentToIssue(issueId, attachmentId);
            var issueChange = await new IssueHistoryService(context, callingUserService, null).PrepareIssueHistoryDO(issueId, attributeChange, actionId: ruleActionId, ruleId: ruleId, workflowNodeId: this.workflowNodeId);
            await context.IssueHistoryRepository.AddAsync(issueChange);
            await context.CommitAsync();
        }
    }

    /// <summary>
    /// Reads each source attribute from this action's issue and writes it to the destination
    /// attribute of the asset. Only DateTime values are written; other types and nulls are skipped.
    /// Attribute ids are strings parsed with new Guid, which throws on malformed text.
    /// </summary>
    public async Task MapIssueAttributesToAssetAttributes(Guid assetId, Guid issueId, List<AssetIssueAttributePair> mappings)
    {
        foreach (var mapping in mappings)
        {
            var value = await context.IssueRepository.GetAttributeValue(this.issueId, new Guid(mapping.SourceAttributeId));
            if (value is DateTime dateValue)
            {
                await context.AssetRepository.EditAssetAttributeValue(
                    assetId,
                    new Guid(mapping.DestinationAttributeId),
                    dateValue);
            }
        }
    }
}

/// <summary>
/// Holds settings for assigning a person to an issue: an explicit PersonId, an AssignMe flag and an
/// optional relation context id.
/// </summary>
public class AssignPersonToIssueActionParams
{
    public Guid PersonId { get; set; }
    public bool AssignMe { get; set; }
    public Guid? RelationContextId { get; set; }
}
