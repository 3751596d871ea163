/*
 * Supplies the shared save step for every create handler of form-attribute conditions. Each
 * subclass builds the entity from its own command type and passes it to the Handle overload here,
 * which returns the new id.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers;

public abstract class CreateFormAttributeConditionCommandHandler<TCommand> : CreateCommandHandler<TCommand, Domain.Entities.Forms.FormAttributeCondition>
    where TCommand : CreateFormAttributeConditionCommand
{
    public CreateFormAttributeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Domain.Entities.Forms.FormAttributeCondition> GetCRUDDAORepository()
    {
        return _context.FormAttributeConditionRepository;
    }

    public async Task<ICommandResult> Handle(Domain.Entities.Forms.FormAttributeCondition condition, CancellationToken cancellationToken)
    {
        // Any Id set by the caller is replaced, and DralaDexId is copied from the context before
        // the insert, so the returned id is the one stored.
        condition.Id = Guid.NewGuid();
        condition.DralaDexId = _context.DralaDexId;
        await GetCRUDDAORepository().AddAsync(condition);
        // Nothing is persisted until this commit after the add.
        await _context.CommitAsync();

        return new CommandResult(condition.Id);
    }
}
