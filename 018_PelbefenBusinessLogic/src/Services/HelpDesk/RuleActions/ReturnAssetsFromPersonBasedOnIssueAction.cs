/*
 * Returns every asset linked to an issue and can then attach a handover protocol to that issue.
 * The person is the issue author or reporter, chosen by a parameter; with no such person, or with
 * no linked assets, nothing happens. Each asset is returned on its own, and a failure is logged
 * without stopping the loop. When a protocol definition is selected, a protocol is built for the
 * person and all of the issue's assets, saved as a file, and attached to the issue with a history
 * entry.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class ReturnAssetsFromPersonBasedOnIssueActionParams
    {
        /// <summary>
        /// 0 - Ticket Author
        /// 1 - Ticket Reporter
        /// </summary>
        public int PersonRelatedWithIssueInContext { get; set; }

        /// <summary>
        /// Protocol definition build in asset management protocol definition module.
        /// </summary>
        public Guid? SelectedProtocolId { get; set; }
    }

    public class ReturnAssetsFromPersonBasedOnIssueAction : IssueAction, IRuleAction
    {
        private ReturnAssetsFromPersonBasedOnIssueActionParams _params;
        /// <summary>
        /// The action always runs at once; AddToQueueAsync throws if it is called.
        /// </summary>
        public bool IsQueuable { get; set; } = false;

        private readonly ILogger<ReturnAssetsFromPersonBasedOnIssueAction> logger;
        private readonly IServiceProvider serviceProvider;
        private readonly ICallingUserService callingUserService;

        public ReturnAssetsFromPersonBasedOnIssueAction(Guid issueId, ReturnAssetsFromPersonBasedOnIssueActionParams _params, DAOContext context, IServiceProvider serviceProvider, ICallingUserService callingUserService, Guid? ruleId = null, Guid? actionId=null, Guid? workflowNodeId=null) : base(issueId, ruleId, actionId, workflowNodeId, context)
        {
            this._params = _params;
            this.logger = serviceProvider.GetService<ILogger<ReturnAssetsFromPersonBasedOnIssueAction>>();
            this.serviceProvider = serviceProvider;
            this.callingUserService = callingUserService;
        }

        public Task AddToQueueAsync()
        {
            throw new NotSupportedException();
        }

        public async Task DoActionAsync()
        {
            Guid? personId = null;

            // 0 picks the author and 1 the reporter; any other value leaves personId null and the
            // action ends.
            if (_params.PersonRelatedWithIssueInContext == 0)
            {
                personId = await context.IssueRepository.GetIssueAuthorId(issueId);
            }
            else if (_params.PersonRelatedWithIssueInContext == 1)
            {
                personId = await context.IssueRepository.GetIssueReporterId(issueId);
            }

            if (!personId.HasValue)
            {
                return;
            }

            List<Guid> assetIds = await context.IssueRepository.GetAssetIds(issueId);

            // An issue with no assets ends here, so no protocol is built for it either.
            if (!assetIds.Any())
            {
                return;
            }

            foreach (Guid assetId in assetIds)
            {
                try
                {
                    ReturnAssetCommand command = new ReturnAssetCommand
                    {
                        Id = assetId,
                    };

                    // Each return gets its own service instance, and a thrown error only skips
                    // that asset.
                    await new AssetManagementService(context, serviceProvider).ReturnAsset(command);
                }
                catch (Exception exc)
                {
                    // Only the message is logged, so the caller never sees which returns failed.
                    logger.LogError(exc.Message);
                }
            }

            // The protocol lists every asset id from the issue, including any whose return failed
            // above.
            if (_params.SelectedProtocolId.HasValue)
            {
                Guid fileId = await BuildProtocol(_params.SelectedProtocolId.Value, personId.Value, assetIds);
                await AddFileAttachmentToIssue(fileId);
            }


        }

        private async Task<Guid> BuildProtocol(Guid protocolDefinitionId, Guid personId, List<Guid> assetIds)
        {
            List<Guid> personIds = new List<Guid>() { personId };
            // The protocol uses the application's default language from configuration, not the
            // calling user's language.
            Pelbefen.Shared.LanguageCode languageCode = (LanguageCode)await context.Configuration.GetIntValue(ConfigurationKey.LocalizationApplicationDefaultLanguage);
            // The single person is passed both in the person list and as the last argument, so the
            // protocol names one person.
            AsssetProtocolBuilder protocolBuilder = new AsssetProtocolBuilder(context,  callingUserService, serviceProvider, logger, protocolDefinitionId, languageCode, assetIds, personIds, null, personId);
            // The protocol must be built before SaveAsync, which stores it and gives the new
            // file's id.
            await protocolBuilder.BuidAsync();
            return await protocolBuilder.SaveAsync();
        }

        private async Task AddFileAttachmentToIssue(Guid fileId)
        {
            // The attachment change is turned into a history record, so the new file shows in the
            // issue's history under this rule, action and workflow node.
            AttributeChange attributeChange = await new IssueRelationService(context, callingUserService, serviceProvider).AddFileAttachmentToIssue(this.issueId, fileId);
            var issueHistory = await new IssueHistoryService(context, callingUserService).PrepareIssueHistoryDO(this.issueId, attributeChange, ruleActionId, ruleId, workflowNodeId);
            await context.IssueHistoryRepository.AddAsync(issueHistory);
            // The history entry is stored when this commit runs.
            await context.CommitAsync();
        }
    }
}
