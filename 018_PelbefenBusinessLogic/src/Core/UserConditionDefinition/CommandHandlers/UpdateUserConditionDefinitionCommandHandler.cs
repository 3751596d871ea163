/*
 * Provides the shared update step for user condition definitions. Derived handlers turn their
 * command into a detached UserConditionDefinition. They pass it to the public
 * Handle(UserConditionDefinition) overload here, which loads the stored row by id with the
 * handler's AdditionalIncludes. That overload copies the new values onto the row, saves, and
 * commits. The same repository accessor serves the inherited UpdateCommandHandler logic.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;
using UserConditionDefinition = Pelbefen.Domain.Entities.AccessLevels.UserConditionDefinition;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.CommandHandlers
{
    using Pelbefen.Domain.Entities.AccessLevels;
  /// <summary>
  /// TCommand is bound to UpdateUserConditionDefinitionCommand, so every derived command carries
  /// the Id, Name, Description and Operator the derived handlers read.
  /// </summary>
  public class UpdateUserConditionDefinitionCommandHandler<TCommand>
    : UpdateCommandHandler<TCommand, UserConditionDefinition>
    where TCommand : UpdateUserConditionDefinitionCommand
  {

    public UpdateUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<UserConditionDefinition> GetCRUDDAORepository()
    {
      return this._context.UserConditionDefinitionRepository;
    }

    /// <summary>
    /// This is an overload, not the command Handle, so callers must set condition.Id to an existing
    /// row. Otherwise the method returns NotFound and changes nothing.
    /// </summary>
    public async Task<ICommandResult> Handle(UserConditionDefinition condition, CancellationToken cancellationToken)
    {
      var query = new DataQuery
      {
        With = AdditionalIncludes.ToList()
      };
      var result = await this.GetCRUDDAORepository().GetAsync(condition.Id, query);

      // Only the first match is used; since the lookup is by id, at most one row is expected.
      var conditionDao = result.Data.FirstOrDefault();

      if (conditionDao == null)
        return new CommandResult
        {
          CommandStatus = ResultStatus.NotFound
        };

      // Name, Description, Operator and RightOperandValue are always overwritten, even when the
      // incoming value is null, so a partial entity would clear them.
      conditionDao.Name = condition.Name;
      conditionDao.Description = condition.Description;
      conditionDao.Operator = condition.Operator;
      conditionDao.RightOperandValue = condition.RightOperandValue;
      // The left operand is the one field kept when null. For example, if the row holds a value
      // and the incoming one is null, the row keeps its value; a non-null incoming value replaces
      // it.
      conditionDao.LeftOperandValue = condition.LeftOperandValue == null ? conditionDao.LeftOperandValue : condition.LeftOperandValue;
      // EditAsync marks the changes and CommitAsync then persists them; without the commit, the
      // update would not reach the store.
      await this.GetCRUDDAORepository().EditAsync(conditionDao);

      await this._context.CommitAsync();

      // On success the result carries the stored row's id, which is the same as the id that was
      // requested.
      return new CommandResult(conditionDao.Id);
    }
  }
}
