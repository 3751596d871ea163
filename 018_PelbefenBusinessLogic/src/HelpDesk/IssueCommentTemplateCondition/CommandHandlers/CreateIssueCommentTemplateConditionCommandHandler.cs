/*
 * Generic base for the typed create handlers of comment-template conditions. It points the CRUD
 * repository at the condition store and adds an entity-based Handle that subclasses call once they
 * have built the entity from their command. That path stamps a new id and the context's
 * DralaDexId, adds the row, commits and returns the new id.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueCommentTemplateCondition.CommandHandlers;

public class CreateIssueCommentTemplateConditionCommandHandler<TCommand> : CreateCommandHandler<TCommand, Pelbefen.Domain.Entities.HelpDesk.IssueCommentTemplateCondition> where TCommand : CreateIssueCommentTemplateConditionCommand
{
    public CreateIssueCommentTemplateConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Pelbefen.Domain.Entities.HelpDesk.IssueCommentTemplateCondition> GetCRUDDAORepository()
    {
        return _context.IssueCommentTemplateConditionRepository;
    }

    /// <summary>
    /// Expects a filled-in entity from a subclass; Id and DralaDexId are set here, so callers leave
    /// them unset.
    /// </summary>
    public async Task<ICommandResult> Handle(Domain.Entities.HelpDesk.IssueCommentTemplateCondition condition, CancellationToken cancellationToken)
    {
        // Any Id the caller placed on the entity is overwritten, so each create gets a fresh Guid.
        condition.Id = Guid.NewGuid();
        condition.DralaDexId = _context.DralaDexId;

        await GetCRUDDAORepository().AddAsync(condition);
        // The id is returned only after the commit has completed.
        await _context.CommitAsync();
        return new CommandResult(condition.Id);
    }
}
