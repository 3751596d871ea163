/*
 * Creates a rule action definition from a command and can also attach the new action to a rule.
 * Handle first rejects a name that already exists with a Conflict result. It then calls AddAction
 * to map and stage the entity under a fresh ID. When a rule ID is supplied, it has
 * HelpdeskRuleService link the action and refresh the rule's action count, and it finishes with a
 * single CommitAsync.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition.Commands;
using Pelbefen.Utilities;
using Pelbefen.Utilities.Others;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleActionDefinition.CommandHandlers
{
    public class CreateRuleActionDefinitionCommandHandler : CreateCommandHandler<CreateRuleActionDefinitionCommand, Domain.Entities.HelpDesk.RuleActionDefinition>
    {
        public CreateRuleActionDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.RuleActionDefinition> GetCRUDDAORepository()
        {
            return _context.RuleActionDefinitionRepository;
        }

        public async override Task<ICommandResult> Handle(CreateRuleActionDefinitionCommand request, CancellationToken cancellationToken)
        {
            // A name match returns before anything is staged, so a duplicate request writes
            // nothing.
            if(await _context.RuleActionDefinitionRepository.Exists(request.Name))
            {
                var result2 = new CommandResult()
                {
                    CommandStatus = ResultStatus.Conflict
                };
                // The message embeds the requested name, e.g. a Name of Escalate produces "Rule
                // action definition named Escalate already exists!".
                result2.AddErrorMessage("", "Rule action definition named " + request.Name + " already exists!");
                return result2;
            }

            // AddAction must run before the rule link, because the ID it generates is the one the
            // service links to the rule.
            var actionId = await AddAction(request);
            if(request.AssignedToRuleId != null)
            {
                var service = new HelpdeskRuleService(_context);
                // The service takes a list, so the single new ID is wrapped in a one-element list;
                // ParenConditionId and RunOnTrue are passed through unchanged.
                await service.AddActions(request.AssignedToRuleId.Value, new System.Collections.Generic.List<Guid>() { actionId }, request.ParenConditionId, request.RunOnTrue);
                await service.UpdateActionsCountAsync(request.AssignedToRuleId.Value);
            }
            // The commit runs only after the definition and any rule link have been staged, and
            // the result carries the new action's ID.
            await _context.CommitAsync();
            return new CommandResult(actionId);
        }

        private async Task<Guid> AddAction(CreateRuleActionDefinitionCommand request)
        {
            var id = Guid.NewGuid();
            // When no business object is given, it is derived from the module and written back
            // onto the request, so the mapper sees it; a supplied value is kept.
            if (request.BusinessObject == null)
            {
                request.BusinessObject = BusinessObjectHelper.DeterminateBusinessObject((MHModule)request.Module, request.BusinessObject);
            }
            var mapped = mapper.Map<Domain.Entities.HelpDesk.RuleActionDefinition>(request);
            // The ID and DralaDexId are set after mapping so the mapper cannot override them.
            mapped.Id = id;
            // DralaDexId is taken from the context, not from the request.
            mapped.DralaDexId = _context.DralaDexId;
            await GetCRUDDAORepository().AddAsync(mapped);
            return id;
        }
    }
}
