/*
 * Updates a rule definition and keeps its single triggering-event link in step with the request
 * before calling the base update. The checks run in this order: the rule must exist, which
 * otherwise returns UnprocessableEntity; no other rule may hold the requested name, which
 * otherwise returns Conflict. After that the first RuleEventRelation for the rule is created,
 * retargeted or removed to match TriggeringEventId. Because both checks return early, a rejected
 * request never touches the event relation.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Commands;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleDefinition.CommandHandlers
{
    public class UpdateRuleDefinitionCommandHandler : UpdateCommandHandler<UpdateRuleDefinitionCommand, Domain.Entities.HelpDesk.RuleDefinition>
    {
        public UpdateRuleDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The base update handler works through the rule definition repository returned here.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.RuleDefinition> GetCRUDDAORepository()
        {
            return _context.RuleDefinitionRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateRuleDefinitionCommand request, CancellationToken cancellationToken)
        {
            if (!await _context.RuleDefinitionRepository.Exists(request.Id))
            {
                return new CommandResult(ResultStatus.UnprocessableEntity, $"Rule definition with ID {request.Id} does not exist!");
            }

            // The repository is queried by the requested name, and only the first row returned is
            // examined. The .Result blocks on that task synchronously.
            var existingRuleDefinition = _context.RuleDefinitionRepository.GetAll(request.Name).Result.Data.FirstOrDefault();

            // A match with the same Id is the rule itself keeping its name, so it passes. Example:
            // renaming rule A to "X" while rule B is already named "X" returns Conflict.
            if (existingRuleDefinition is not null && existingRuleDefinition.Id != request.Id)
            {
                return new CommandResult(ResultStatus.Conflict, $"Rule definition named {request.Name} already exists!");
            }

            // Only the first relation returned for this rule ID is handled. Any further relations
            // for the same rule are left untouched.
            var eventRelation = (await _context.RuleEventRelationRepository.GetAll(request.Id)).Data.FirstOrDefault();

            // When an event ID is given and a relation exists, it is retargeted to that event.
            // When none exists, a new relation is added with a fresh Guid and the context's
            // DralaDexId.
            if (request.TriggeringEventId != null)
            {
                if (eventRelation is not null)
                {
                    eventRelation.EventId = request.TriggeringEventId.Value;
                    await _context.RuleEventRelationRepository.EditAsync(eventRelation);
                }
                else
                {
                    eventRelation = new RuleEventRelation()
                    {
                        Id = System.Guid.NewGuid(),
                        RuleId = request.Id,
                        EventId = request.TriggeringEventId.Value,
                        DralaDexId = _context.DralaDexId,
                    };
                    await _context.RuleEventRelationRepository.AddAsync(eventRelation);
                }
            }
            else if (eventRelation is not null)
            {
                await _context.RuleEventRelationRepository.RemoveAsync(eventRelation.Id);
            }

            // The relation changes are made first. The base UpdateCommandHandler then applies the
            // rule definition fields and produces the returned result.
            return await base.Handle(request, cancellationToken);
        }
    }
}
