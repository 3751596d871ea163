/*
 * Creates a workflow from a create command and returns the new workflow's Id in a command result.
 * Handle builds the entity by hand, copying the command's scalar fields and packing the one
 * parameter setting into a JSON string. It then stages the entity in the workflow repository on
 * the shared context and commits. The override replaces the base handler's create path, so the
 * mapper passed to the base is not used here.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models.Workflow;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Shared.Workflow;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;
using WorkflowEntity = Pelbefen.Domain.Entities.HelpDesk.Workflows.Workflow;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.CommandHandlers
{
    public class CreateWorkflowCommandHandler : CreateCommandHandler<CreateWorkflowCommand, WorkflowEntity>
    {
            public CreateWorkflowCommandHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        { }

        protected override ICRUDDAORepository<WorkflowEntity> GetCRUDDAORepository()
        {
            return _context.WorkflowRepository;
        }

        public override async Task<ICommandResult> Handle(CreateWorkflowCommand request, CancellationToken cancellationToken)
        {
            // Only WidgetsExcludedFromStageActionDisabling is copied from the request's
            // parameters, so any further workflow setting has to be copied here as well.
            var parameters = new WorkflowParameters
            {
                WidgetsExcludedFromStageActionDisabling = request.Parameters.WidgetsExcludedFromStageActionDisabling,
            };
            var workflow = new WorkflowEntity();
            workflow.Name = request.Name;
            workflow.IsActive = request.IsActive;
            workflow.Description = request.Description;
            workflow.IsIssueServiceByWorkflowStageActions = request.IsIssueServiceByWorkflowStageActions;
            // The settings are stored as a serialized JSON string, so any reader must deserialize
            // it back into WorkflowParameters.
            workflow.Parameters = JsonConvert.SerializeObject(parameters);

            await _context.WorkflowRepository.AddAsync(workflow);
            // AddAsync only stages the entity and CommitAsync writes it; the Id is read after the
            // commit so the result reflects the saved entity.
            await _context.CommitAsync();

            return new CommandResult(workflow.Id);
        }
    }
}
