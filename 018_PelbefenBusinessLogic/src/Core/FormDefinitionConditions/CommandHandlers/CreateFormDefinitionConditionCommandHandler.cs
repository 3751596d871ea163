/*
 * Shared base for the condition-creating handlers. Each subclass builds a FormDefinitionCondition
 * from its own command type and passes it to Handle(condition). That overload gives the entity a
 * new Guid, stamps the context's DralaDexId, adds it through the FormDefinitionCondition
 * repository and commits.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.Threading;

namespace Pelbefen.BusinessLogic.Core.FormDefinitionConditions.CommandHandlers
{
    /// <summary>
    /// The constraint limits TCommand to CreateConditionCommand types, so one generic base serves
    /// every condition kind.
    /// </summary>
    public class CreateFormDefinitionConditionCommandHandler<TCommand> : CreateCommandHandler<TCommand,
        Domain.Entities.Forms.FormDefinitionCondition> where TCommand : CreateConditionCommand
    {
        public CreateFormDefinitionConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.Entities.Forms.FormDefinitionCondition> GetCRUDDAORepository()
        {
            return _context.FormDefinitionCondition;
        }

        /// <summary>
        /// This overload replaces any Id already on the entity. It adds the condition and commits
        /// within the same call, and the returned result carries the new Id.
        /// </summary>
        public async Task<ICommandResult> Handle(Domain.Entities.Forms.FormDefinitionCondition condition, CancellationToken cancellationToken)
        {
            condition.Id = Guid.NewGuid();
            // The DralaDexId scope is always taken from the context and overwrites any value
            // the caller set.
            condition.DralaDexId = _context.DralaDexId;
            await GetCRUDDAORepository().AddAsync(condition);
            await _context.CommitAsync();
            return new CommandResult(condition.Id);
        }
    }
}
