/*
 * Generic base for the condition update handlers. Each subclass turns its command into a temporary
 * FormDefinitionCondition and calls Handle(condition, ...). Handle loads the stored condition by
 * Id with the base class's additional includes, overwrites its editable fields, saves it through
 * the repository and commits. If no stored row is found, it returns NotFound and nothing is
 * written.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Core.FormDefinitionConditions.CommandHandlers;

public class UpdateFormDefinitionConditionCommandHandler<TCommand>(
    DAOContext context,
    IMapper mapper
) : UpdateCommandHandler<TCommand, FormDefinitionCondition>(context, mapper) where TCommand : UpdateConditionCommand
{
    
    /// <summary>
    /// Both the load and the edit use this repository, so they act on the same entity set.
    /// </summary>
    protected override ICRUDDAORepository<FormDefinitionCondition> GetCRUDDAORepository() =>
        _context.FormDefinitionCondition;

    public async Task<ICommandResult> Handle(
        FormDefinitionCondition condition,
        CancellationToken cancellationToken
    )
    {
        // AdditionalIncludes comes from the base UpdateCommandHandler. It is copied into the query
        // so the loaded entity has the same related data as other update paths.
        var query = new DataQuery
        {
            With = AdditionalIncludes.ToList()
        };
        var data = await GetCRUDDAORepository().GetAsync(condition.Id, query);
        // Only the first returned row is used. When the Id matches nothing, this is null.
        var conditionDao =
            data.Data.FirstOrDefault();

        if (conditionDao == null)
        {
            return new CommandResult
            {
                CommandStatus = ResultStatus.NotFound
            };
        }

        // Name, Operator and RightOperandValue are overwritten unconditionally, so a null in the
        // incoming condition clears the stored value. FormDefinitionId and ConditionType are never
        // changed here.
        conditionDao.Name = condition.Name;
        conditionDao.Operator = condition.Operator;
        conditionDao.RightOperandValue = condition.RightOperandValue;
        // LeftOperandValue changes only when the caller supplies one. None of the update
        // subclasses shown set it, so it always keeps its stored value for them.
        conditionDao.LeftOperandValue = condition.LeftOperandValue ?? conditionDao.LeftOperandValue;
        await GetCRUDDAORepository().EditAsync(conditionDao);

        // The commit runs after EditAsync. The result carries the Id of the stored row, not one
        // taken from the command.
        await _context.CommitAsync();
        return new CommandResult(conditionDao.Id);
    }
}
