/*
 * Generic base for the typed update handlers of comment-template conditions. Subclasses build a
 * partial entity from their command and pass it to the entity-based Handle, which loads the stored
 * row by id, copies over name, operator and right operand, keeps the stored left operand unless a
 * new one is given, then edits and commits. ConditionType, the template link and DralaDexId are
 * left as stored.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueCommentTemplateCondition.CommandHandlers;

public class UpdateIssueCommentTemplateConditionCommandHandler<TCommand> : UpdateCommandHandler<TCommand, Domain.Entities.HelpDesk.IssueCommentTemplateCondition> where TCommand : UpdateIssueCommentTemplateConditionCommand
{
    public UpdateIssueCommentTemplateConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueCommentTemplateCondition> GetCRUDDAORepository()
    {
        return _context.IssueCommentTemplateConditionRepository;
    }


    public async Task<ICommandResult> Handle(Domain.Entities.HelpDesk.IssueCommentTemplateCondition condition, CancellationToken cancellationToken)
    {
        // Loads by id with an empty DataQuery; FirstOrDefault yields null when no row matches.
        var conditionDao = (await GetCRUDDAORepository().GetAsync(condition.Id, new DataQuery())).Data.FirstOrDefault();
        if (conditionDao == null)
        {
            // A missing row returns NotFound and nothing is edited or committed.
            return new CommandResult
            {
                CommandStatus = Pelbefen.Utilities.ResultStatus.NotFound,
            };
        }

        // Name, Operator and RightOperandValue are overwritten as given, even when the incoming
        // value is null.
        conditionDao.Name = condition.Name;
        conditionDao.Operator = condition.Operator;
        conditionDao.RightOperandValue = condition.RightOperandValue;
        // The typed updaters shown leave LeftOperandValue null, so the path written at creation
        // survives every update.
        conditionDao.LeftOperandValue = condition.LeftOperandValue ?? conditionDao.LeftOperandValue;

        // The stored row is edited, not the incoming partial entity.
        await GetCRUDDAORepository().EditAsync(conditionDao);
        await _context.CommitAsync();
        return new CommandResult(conditionDao.Id);
    }
}
