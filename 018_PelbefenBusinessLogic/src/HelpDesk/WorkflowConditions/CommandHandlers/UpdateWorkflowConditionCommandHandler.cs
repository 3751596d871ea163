/*
 * Holds the shared update step for every typed workflow condition command. Each derived handler
 * builds a detached WorkflowCondition from its own command and calls the Handle overload here.
 * That overload loads the stored condition through the context's WorkflowConditionRepository,
 * copies the supplied values onto it, then calls EditAsync and CommitAsync. It returns NotFound
 * when the Id matches nothing, or the condition's Id once saved.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.BusinessLogic.Common.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    /// <summary>
    /// The TCommand constraint lets every derived command reuse this overload, which takes the base
    /// UpdateConditionCommand type.
    /// </summary>
    public class UpdateWorkflowConditionCommandHandler<TCommand> : UpdateCommandHandler<TCommand, WorkflowCondition>
        where TCommand : UpdateConditionCommand
    {
        public UpdateWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<WorkflowCondition> GetCRUDDAORepository()
        {
            return _context.WorkflowConditionRepository;
        }

        public async Task<ICommandResult> Handle(WorkflowCondition condition, UpdateConditionCommand request, CancellationToken cancellationToken)
        {
            // The includes come from the base update handler's AdditionalIncludes, so the loaded
            // row carries whatever related data those paths name.
            var query = new Utilities.DataQueries.DataQuery { With = AdditionalIncludes.ToList() };
            var conditionDaoResult = await GetCRUDDAORepository().GetAsync(condition.Id, query);
            // GetAsync returns a collection-shaped result; only its first item is used.
            var conditionDao = conditionDaoResult.Data.FirstOrDefault();
            if(conditionDao == null)
            {
                return new CommandResult { CommandStatus = Utilities.ResultStatus.NotFound };
            }

            conditionDao.Name = condition.Name;
            conditionDao.Operator = condition.Operator;
            conditionDao.RightOperandValue = condition.RightOperandValue;
            // A null incoming left operand keeps the stored one. For example, if null comes in and
            // "x" is stored, "x" stays. Every other field, LeftOperandAttributeId included, is
            // overwritten even when the incoming value is null or default.
            conditionDao.LeftOperandValue = condition.LeftOperandValue ?? conditionDao.LeftOperandValue;
            conditionDao.LeftOperandAttributeId = condition.LeftOperandAttributeId;
            conditionDao.PendingForExpectedResult = condition.PendingForExpectedResult;
            conditionDao.ExpectedResult = condition.ExpectedResult;
            conditionDao.PeriodicCheckEnabled = condition.PeriodicCheckEnabled;
            // EditAsync only stages the change; nothing is persisted until CommitAsync on the
            // shared context runs.
            await GetCRUDDAORepository().EditAsync(conditionDao);
            await _context.CommitAsync();
            // The Id comes from the loaded row, which matches condition.Id since that was the
            // lookup key.
            return new CommandResult(conditionDao.Id);
        }
    }
}
