/*
 * Creates a connection between workflow nodes by handing the shared context and the command to
 * WorkflowNodeConnectionService, which stages the connection and reports a status. The context is
 * committed only when that status is OK; otherwise the service's result goes back to the caller
 * unchanged.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.CommandHandlers
{
    public class CreateWorkflowConnectionCommandHandler
        : CreateCommandHandler<CreateWorkflowConnectionCommand, WorkflowNodeConnection>
    {
        public CreateWorkflowConnectionCommandHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        { }

        protected override ICRUDDAORepository<WorkflowNodeConnection> GetCRUDDAORepository()
        {
            return _context.WorkflowNodeConnectionRepository;
        }

        public override async Task<ICommandResult> Handle(CreateWorkflowConnectionCommand request, CancellationToken cancellationToken)
        {
            var result = await new WorkflowNodeConnectionService().CreateConnection(_context, request);

            // Returning before CommitAsync keeps whatever the service staged out of the database
            // when it rejects the connection.
            if (result.CommandStatus != Utilities.ResultStatus.OK)
            {
                return result;
            }

            await _context.CommitAsync();

            // On success a fresh result carries just the Id the service produced.
            return new CommandResult(result.Id.Value);
        }
    }
}
