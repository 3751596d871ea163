/*
 * Shared base for rule-condition update handlers. Each subclass turns its command into a partly
 * filled RuleConditionDefinition and calls the Handle overload here. That overload loads the
 * stored row with AdditionalIncludes, copies selected fields onto it, saves it and commits. A
 * missing row gives a NotFound result.
 */
#region

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using AutoMapper;
using Pelbefen.Utilities.DataQueries;

#endregion

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public abstract class
        UpdateConditionCommandHandler<TCommand> : UpdateCommandHandler<TCommand, RuleConditionDefinition>
        where TCommand : UpdateConditionCommand
    {
        public UpdateConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Points the base handler and the overload below at the condition repository.
        /// </summary>
        protected override ICRUDDAORepository<RuleConditionDefinition>
            GetCRUDDAORepository()
        {
            return _context.RuleConditionDefinitionRepository;
        }

        public async Task<ICommandResult> Handle(RuleConditionDefinition condition,
            CancellationToken cancellationToken)
        {
            var dataQuery = new DataQuery
            {
                With = AdditionalIncludes.ToList()
            };

            var conditionAccessResult =
                await GetCRUDDAORepository().GetAsync(condition.Id, dataQuery);

            if (conditionAccessResult.Data.Count is 0)
            {
                return new CommandResult
                {
                    CommandStatus = Utilities.ResultStatus.NotFound
                };
            }


            var conditionDao = conditionAccessResult.Data.First();
            conditionDao.Name = condition.Name;
            conditionDao.Operator = condition.Operator;
            conditionDao.RightOperandValue = condition.RightOperandValue;
            // A null or empty left operand means the caller supplied none, so the stored value is
            // kept. Handlers that change only the right operand rely on this.
            if (!string.IsNullOrEmpty(condition.LeftOperandValue))
            {
                conditionDao.LeftOperandValue = condition.LeftOperandValue;
            }

            // Unlike the left operand, the attribute id is copied even when null. RuleId from the
            // input is never copied, so an update keeps the condition on its original rule.
            conditionDao.LeftOperandAttributeId = condition.LeftOperandAttributeId;       

            await GetCRUDDAORepository().EditAsync(conditionDao);

            // The commit follows EditAsync so the change is saved before the id is returned.
            await _context.CommitAsync();
            return new CommandResult(conditionDao.Id);
        }
    }
}
