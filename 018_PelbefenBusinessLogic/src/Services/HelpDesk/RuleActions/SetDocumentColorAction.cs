/*
 * Changes a document's color from a rule, records the change in document history and re-runs
 * document rules. DoActionAsync reads the document untracked, captures the old color, writes the
 * new one through the repository and commits. Only when rows changed does it add a history entry,
 * commit again and invoke the UpdatedDocument rules. AddToQueueAsync simply runs the action at
 * once.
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
    public class SetDocumentColorActionParams
    {
        public string Color { get; set; }
    }
    public class SetDocumentColorAction : DocumentAction, IRuleAction
    {
        private SetDocumentColorActionParams _params;
        private readonly ICallingUserService callingUserService;
        readonly IServiceProvider serviceProvider;
        public bool IsQueuable { get; set; } = false;
        public Task AddToQueueAsync()
        {
            return DoActionAsync();
        }
        public SetDocumentColorAction(Guid documentId, SetDocumentColorActionParams _params, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider)
               : base(documentId, context)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }
        public async Task DoActionAsync()
        {
            // Untracked read; setting document.Color below only updates the in-memory copy used
            // for history and rules.
            var documents = await context.DocumentRepository.GetAsNoTrackingAsync(documentId);
            var document = documents.Data.FirstOrDefault();

            if (document == null)
            {
                // A missing document throws, so no write or history happens.
                throw new HttpNotFoundException($"Document with ID {documentId} does not exist!");
            }

            var oldColor = document.Color;
            document.Color = _params.Color;

            await context.DocumentRepository.EditDocumentColor(documentId, _params.Color);

            var changes = await context.CommitAsync();

            // With zero changed rows, no history is written and no rules fire.
            if (changes > 0)
            {
                // A fresh history service and attribute mapper are built per call, on this
                // action's context.
                var historyService = new DocumentHistoryService(context, callingUserService, new DocumentAttributeValueMapper(context));
                var history = await historyService.PrepareIssueHistoryDO(
                    document.Id,
                    SystemAttributeCode.DocumentColor,
                    oldId: null,
                    oldText: oldColor,
                    newId: null,
                    newText: document.Color,
                    changeType: Shared.AttributeChangeType.Update
                );

                await context.DocumentHistoryRepository.AddAsync(history);
                // The second commit stores the history entry separately from the color update.
                await context.CommitAsync();
                // Re-running document rules here can cascade into further actions on the same
                // document.
                var invoker = new RulesInvoker(EventType.UpdatedDocument, document, context, serviceProvider);
                await invoker.Invoke();
            }

        }
    }
}
