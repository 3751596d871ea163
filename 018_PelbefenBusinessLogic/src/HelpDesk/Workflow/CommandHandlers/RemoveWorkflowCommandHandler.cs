/*
 * Deletes a workflow softly: it loads the workflow, sets its Removed flag, saves the edit with a
 * commit and returns the workflow id. No other records are touched.
 */
#nullable enable

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.CommandHandlers;

using System.Threading.Tasks;
using Common.Commands;
using Common.Handlers;
using Domain.Entities.HelpDesk.Workflows;
using AutoMapper;
using DataAccess.Core.Context;
using DataAccess.Core.Repositories.Common;
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

public class RemoveWorkflowCommandHandler : DeleteCommandHandler<DeleteWorkflowCommand, Domain.Entities.HelpDesk.Workflows.Workflow>
{
    public RemoveWorkflowCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.Workflows.Workflow> GetCRUDDAORepository()
    {
        return this._context.WorkflowRepository;
    }

    public override async Task<ICommandResult> Handle(DeleteWorkflowCommand request, CancellationToken cancellationToken)
    {
        var dataAccessResult = await this.GetCRUDDAORepository().GetAsync(request.Id);
        Domain.Entities.HelpDesk.Workflows.Workflow dao = dataAccessResult.Data.FirstOrDefault();            
        // Setting the flag instead of calling RemoveAsync keeps the row, so records that reference
        // the workflow stay intact.
        dao.Removed = true;
        await this.GetCRUDDAORepository().EditAsync(dao);
        await this._context.CommitAsync();

        return (ICommandResult)new CommandResult(dao.Id);
    }
}
