/*
 * Generic base for every create-user-condition handler shown here. Each subclass builds a
 * UserConditionDefinition from its own command and calls the entity overload of Handle. That
 * overload finishes the entity, adds it to the condition repository and commits, all in one step.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.CommandHandlers
{
   public class CreateUserConditionDefinitionCommandHandler<TCommand> : CreateCommandHandler<TCommand, Domain.Entities.AccessLevels.UserConditionDefinition>
   where TCommand : CreateUserConditionDefinitionCommand
   {
        public CreateUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.Entities.AccessLevels.UserConditionDefinition> GetCRUDDAORepository()
        {
            return _context.UserConditionDefinitionRepository;
        }

        /// <summary>
        /// Overload that takes an already built entity. Subclass Handle(TCommand) methods reach it
        /// through base.Handle(condition, ...), because its parameter type differs from the command
        /// overload.
        /// </summary>
        public async Task<ICommandResult> Handle(Domain.Entities.AccessLevels.UserConditionDefinition condition, CancellationToken cancellationToken)
        {
            // A fresh id and the context's DralaDexId always overwrite whatever the builder
            // set.
            condition.Id = Guid.NewGuid();
            condition.DralaDexId = _context.DralaDexId;
            await GetCRUDDAORepository().AddAsync(condition);
            // The commit happens before the result is built, so the returned id refers to a row
            // that has already been saved.
            await _context.CommitAsync();
            CommandResult result = new CommandResult(condition.Id);
            return result;
        }
    }
}
