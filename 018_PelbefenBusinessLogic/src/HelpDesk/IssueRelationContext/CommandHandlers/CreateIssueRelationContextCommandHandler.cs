/*
 * Creates an issue relation context only when no existing one has the same name for the same
 * relation type. The check runs here; the save itself is left to the shared create handler.
 */
using MediatR;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelationContext.CommandHandlers;

public class CreateIssueRelationContextCommandHandler(DAOContext context, AutoMapper.IMapper mapper)
        : CreateCommandHandler<CreateIssueRelationContextCommand, Domain.Entities.HelpDesk.IssueRelationContext>(context, mapper) {

    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueRelationContext> GetCRUDDAORepository() {
        return _context.IssueRelationContextRepository;
    }

    public override async Task<ICommandResult> Handle(CreateIssueRelationContextCommand request, CancellationToken cancellationToken) {
        //Check if ticket relation already exists
        if(await _context.IssueRelationContextRepository.ExistsRelationContext(request.Name, (int)request.RelationType))
            return new CommandResult {
                CommandStatus = ResultStatus.UnprocessableEntity
            }.AddErrorMessage("", $"Ticket relation named {request.Name} already exists in this context!");

        // Passed all validations -> add ticket relation
        return await base.Handle(request, cancellationToken);
    }
}
