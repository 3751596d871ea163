/*
 * Provides the save step shared by the create-condition handlers. A derived handler builds a
 * WorkflowCondition from its own command and calls the Handle overload here. That overload gives
 * the entity a new Guid and the context's DralaDexId, adds it through the workflow-condition
 * repository, commits, and returns the Id.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    /// <summary>
    /// TCommand must derive from CreateConditionCommand, so this Handle can take any derived create
    /// command alongside the built entity.
    /// </summary>
    public abstract class CreateWorkflowConditionCommandHandler<TCommand> : CreateCommandHandler<TCommand, WorkflowCondition>
        where TCommand : CreateConditionCommand
    {
        public CreateWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<WorkflowCondition> GetCRUDDAORepository()
        {
            return _context.WorkflowConditionRepository;
        }

        /// <summary>
        /// Whatever Id and DralaDexId the caller set are overwritten, so a new row always gets
        /// a fresh Guid and the context's horizon.
        /// </summary>
        public async Task<ICommandResult> Handle(WorkflowCondition condition, CreateConditionCommand request, CancellationToken cancellationToken)
        {
            condition.Id = Guid.NewGuid();
            condition.DralaDexId = _context.DralaDexId;

            // The Id is assigned before AddAsync, so the value returned in the CommandResult is
            // the one stored. The commit follows the add within the same call.
            await GetCRUDDAORepository().AddAsync(condition);
            await _context.CommitAsync();
            return new CommandResult(condition.Id);
        }
    }
}
