/*
 * Updates a rule action definition after two checks. The id must exist, otherwise the result is
 * NotFound. No other definition may already use the requested name, otherwise the result is
 * Conflict. Only when both checks pass does the generic update handler apply the change through
 * the rule action definition repository.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleActionDefinition.CommandHandlers {
    public class UpdateRuleActionDefinitionCommandHandler : UpdateCommandHandler<UpdateRuleActionDefinitionCommand, Domain.Entities.HelpDesk.RuleActionDefinition> {
        public UpdateRuleActionDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) {
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.RuleActionDefinition> GetCRUDDAORepository() {
            return _context.RuleActionDefinitionRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateRuleActionDefinitionCommand request, CancellationToken cancellationToken) {
            // Existence is checked first, so an unknown id reports NotFound even when its name
            // would also clash.
            if (!await _context.RuleActionDefinitionRepository.Exists(request.Id)) {
                CommandResult result = new CommandResult();
                result.CommandStatus = Utilities.ResultStatus.NotFound;
                result.AddErrorMessage("", $"Rule action definition with ID {request.Id} does not exist!");
                return result;
            }

            // Only the first definition that GetAll returns for the requested name is examined.
            // The task's result is read synchronously through .Result.
            Domain.Entities.HelpDesk.RuleActionDefinition nameExistingActionDefinition = _context.RuleActionDefinitionRepository.GetAll(request.Name).Result.Data.FirstOrDefault();
            // A match with the same id is the record being updated, so keeping its current name is
            // allowed. For example, renaming id 3 to a name held by id 7 gives Conflict, while
            // resubmitting id 3 with its own name goes on to the update.
            if (nameExistingActionDefinition != null && nameExistingActionDefinition.Id != request.Id) {
                CommandResult result = new CommandResult();
                result.CommandStatus = Utilities.ResultStatus.Conflict;
                result.AddErrorMessage("", "Rule action definition named " + request.Name + " already exists!");
                return result;
            }

            return await base.Handle(request, cancellationToken);
        }
    }
}
