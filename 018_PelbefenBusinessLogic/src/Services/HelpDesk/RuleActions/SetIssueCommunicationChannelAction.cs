/*
 * Sets an issue's communication channel and records the change in history. DoActionAsync fails if
 * the issue does not exist. It reads the current channel before writing so the old value is known,
 * and adds a history entry only when the edit reports affected rows; AddHistory then commits. The
 * history entry carries both channel ids and their names in the user's language.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetIssueCommunicationChannelActionParams
    {
        public Guid CommunicationChannelId { get; set; }
    }
    public class SetIssueCommunicationChannelAction : IssueAction, IRuleAction
    {
        private readonly ICallingUserService userService;
        protected Guid communicationChannelId { get; private set; }

        public SetIssueCommunicationChannelAction(Guid issueId, SetIssueCommunicationChannelActionParams _params, DAOContext context, ICallingUserService userService, Guid? ruleId = null, Guid? actionId = null, Guid? workflowNodeId = null) : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            this.communicationChannelId = _params.CommunicationChannelId;
            this.userService = userService;
        }
        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            return null;
        }

        public async Task DoActionAsync()
        {
            if (!await context.IssueRepository.Exists(issueId))
            {
                throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
            }

            // Read before the edit, because afterwards the stored value would already be the new
            // one.
            var oldCommunicationChannelId = await context.IssueRepository.GetIssueCommunicationChannelId(issueId);
            // Zero affected rows leaves history unwritten and nothing committed.
            if (await context.IssueRepository.EditIssueCommunicationChannel(issueId, communicationChannelId) != 0)
            {
                await AddHistory(oldCommunicationChannelId);
            }
        }

        private async Task AddHistory(Guid? oldCommunicationChannelId)
        {
            // Name entries are loaded with the channels so GetText can resolve localized names. A
            // channel id not in the list, or a null old id, gives a null name.
            var query = new DataQuery().AddWith("Name.Entries");
            var cc = (await context.CommunicationChanelRepository.GetAllAsync(query)).Data;
            var historyEntry = await new IssueHistoryService(context, userService).PrepareIssueHistoryDO(
                issueId: issueId,
                attributeSystemCode: SystemAttributeCode.IssueCommunicationChannel,
                oldCommunicationChannelId,
                cc.FirstOrDefault(x => x.Id == oldCommunicationChannelId)?.Name?.GetText(context.UserLanguage),
                communicationChannelId,
                cc.FirstOrDefault(x => x.Id == communicationChannelId)?.Name?.GetText(context.UserLanguage),
                AttributeChangeType.Update,
                ruleActionId,
                ruleId: ruleId,
                workflowNodeId: workflowNodeId);
            await context.IssueHistoryRepository.AddAsync(historyEntry);
            // The commit happens here, so history is saved only on the changed path.
            await context.CommitAsync();
        }
    }
}
