/*
 * Runs one rule against one document on demand. The handler first confirms that both the rule and
 * the document exist, returning NotFound for the first one missing. It then reads the rule's name
 * and the document's number or name for the reply text. Next it builds a RulesInvoker for the
 * DocumentActionOnClick event, limited to the requested rule ID, and awaits it. Finally it returns
 * a result keyed by the document ID with a localized info message.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Commands;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.Shared;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleDefinition.CommandHandlers
{
    public class InvokeDocumentRuleCommandHandler : IRequestHandler<InvokeDocumentRuleCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IStringLocalizer<SharedResource> localizer;
        private readonly IServiceProvider serviceProvider;

        public InvokeDocumentRuleCommandHandler(DAOContext context, IServiceProvider serviceProvider)
        {
            this.context = context;
            // The localizer is resolved through IServiceProvider.GetService with an "as" cast, not
            // taken as a constructor parameter. The provider itself is kept because RulesInvoker
            // receives it too.
            localizer = serviceProvider.GetService(typeof(IStringLocalizer<SharedResource>)) as IStringLocalizer<SharedResource>;
            this.serviceProvider = serviceProvider;
        }

        public async Task<ICommandResult> Handle(InvokeDocumentRuleCommand request, CancellationToken cancellationToken)
        {
            // The rule is checked before the document. If both are missing, only the rule's
            // NotFound message is returned.
            if (!await context.RuleDefinitionRepository.Exists(request.RuleId))
            {
                return new CommandResult(ResultStatus.NotFound, string.Format(localizer["Rule with Id [{0}] does not exist!"], request.RuleId));
            }

            // Returns NotFound with the document ID formatted into the localized message.
            if (!await context.DocumentRepository.Exists(request.DocumentId))
            {
                return new CommandResult(ResultStatus.NotFound, string.Format(localizer["Document with Id [{0}] does not exist!"], request.DocumentId));
            }

            // The rule name and the document label are read before the rules run. The success
            // message therefore uses their values as they were at that moment.
            var ruleName = await context.RuleDefinitionRepository.GetRuleName(request.RuleId);
            var documentNumberOrName = await context.DocumentRepository.GetDocumentNumberOrName(request.DocumentId);

            // The Document passed in is a new instance carrying only the requested Id, not one
            // loaded from the repository. Passing request.RuleId narrows the invocation to that
            // single rule for the DocumentActionOnClick event.
            var rulesInvoker = new RulesInvoker(EventType.DocumentActionOnClick, new Document { Id = request.DocumentId }, context, serviceProvider, request.RuleId);

            await rulesInvoker.Invoke();

            var result = new CommandResult(request.DocumentId);
            // The info message is added with an empty string as its first argument. The text names
            // the rule and the document label fetched earlier.
            result.AddInfoMessage("", string.Format(localizer["Rule [{0}] was triggered on document [{1}]."], ruleName, documentNumberOrName));
            return result;
        }
    }
}
