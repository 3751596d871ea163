/*
 * Handles RemoveWorkflowConditionCommand through the inherited delete handler and adds no logic of
 * its own. Its only override tells that handler which repository holds workflow conditions.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class RemoveWorkflowConditionCommandHandler : DeleteCommandHandler<RemoveWorkflowConditionCommand, WorkflowCondition>
    {
        public RemoveWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Returns the same repository the create handlers write to, so a condition created there
        /// can be removed here.
        /// </summary>
        protected override ICRUDDAORepository<WorkflowCondition> GetCRUDDAORepository()
        {
            return _context.WorkflowConditionRepository;
        }
    }
}
