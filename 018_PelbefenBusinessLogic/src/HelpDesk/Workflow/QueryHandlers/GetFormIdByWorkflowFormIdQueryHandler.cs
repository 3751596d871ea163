/*
 * Finds the form id that belongs to a workflow form id and returns it as a successful command
 * result.
 */
namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.QueryHandlers
{
    using MediatR;
    using Pelbefen.BusinessLogic.Common.Commands;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;
    using System.Linq;

    public class GetFormIdByWorkflowFormIdQueryHandler : IRequestHandler<GetFormIdByWorkflowFormIdQuery, ICommandResult>
    {
        private Pelbefen.DataAccess.Core.Context.DAOContext context;

        public GetFormIdByWorkflowFormIdQueryHandler(Pelbefen.DataAccess.Core.Context.DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetFormIdByWorkflowFormIdQuery request, CancellationToken cancellationToken)
        {
            // The lookup is done entirely in the workflow form repository.
            var formId = await this.context.WorkflowFormRepository.GetFormIdByWorkflowFormId(request.Id);

            // The result is always OK and always holds exactly one element, the form id exactly as
            // the repository returned it.
            return new CommandResult()
            {
                Data = new[] { formId }.ToList(),
                CommandStatus = Utilities.ResultStatus.OK,
            };
        }
    }
}
