/*
 * Moves a document to a configured status from a rule. If the status is already the target, it
 * does nothing. Otherwise it writes the new status, commits, and only when rows changed records a
 * history entry with both status names, commits again and invokes the UpdatedDocument rules.
 * AddToQueueAsync simply runs the action at once.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Core.Documents;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.Extensions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetDocumentStatusActionParams
    {
        public Guid StatusId { get; set; }
    }
    public class SetDocumentStatusAction : DocumentAction, IRuleAction
    {
        SetDocumentStatusActionParams _params;
        readonly IServiceProvider serviceProvider;
        readonly ICallingUserService callingUserService;

        public SetDocumentStatusAction(Guid documentId, SetDocumentStatusActionParams @params, DAOContext context, IServiceProvider serviceProvider, ICallingUserService callingUserService)
          : base(documentId, context)
        {
            _params = @params;
            this.serviceProvider = serviceProvider;
            this.callingUserService = callingUserService;
        }

        public bool IsQueuable { get; set; } = false;

        public Task AddToQueueAsync()
        {
            return DoActionAsync();
        }

        public async Task DoActionAsync()
        {
            // Untracked read; the status change is persisted through EditDocumentStatus, not
            // through this entity.
            var documents = await context.DocumentRepository.GetAsNoTrackingAsync(documentId);
            var document = documents.Data.FirstOrDefault();

            if (document == null)
            {
                throw new HttpNotFoundException($"Document with ID {documentId} does not exist!");
            }

            // Setting the current status again returns early, with no commit, history entry or
            // rule run. This also stops a status rule from re-firing itself endlessly through the
            // same value.
            if (document?.DocumentStatusId == _params.StatusId)
            {
                return;
            }

            // Captured before the change so the history entry can show the old status.
            var oldStatus = document.DocumentStatusId;
            document.DocumentStatusId = _params.StatusId;

            await context.DocumentRepository.EditDocumentStatus(documentId, _params.StatusId);

            var changes = await context.CommitAsync();
            if (changes > 0)
            {
                // All statuses are loaded once to turn both ids into names for the history entry.
                var allProjectStatuses = (await context.DocumentStatusRepository.GetAllAsync()).Data;
                var historyService = new DocumentHistoryService(context, callingUserService, new DocumentAttributeValueMapper(context));
                var history = await historyService.PrepareIssueHistoryDO(
                    document.Id,
                    SystemAttributeCode.DocumentStatus,
                    oldId: oldStatus,
                    oldText: allProjectStatuses.FirstOrDefault(x => x.Id == oldStatus)?.Name ?? "",
                    newId: _params.StatusId,
                    newText: allProjectStatuses.FirstOrDefault(x => x.Id == _params.StatusId)?.Name ?? "",

                    changeType: Shared.AttributeChangeType.Update
                );

                await context.DocumentHistoryRepository.AddAsync(history);
                await context.CommitAsync();

                // Document rules run with the document already showing the new status.
                var invoker = new RulesInvoker(EventType.UpdatedDocument, document, context, serviceProvider);
                await invoker.Invoke();
            }
        }
    }
}
