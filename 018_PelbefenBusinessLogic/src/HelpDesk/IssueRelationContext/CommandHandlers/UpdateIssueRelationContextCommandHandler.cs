/*
 * Updates an issue relation context after looking up any existing entry with the requested name
 * and relation type. A found system entry blocks the update. A found user-defined entry with a
 * different id means the name is already taken in that context. Otherwise the shared update
 * handler applies the change.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelationContext.CommandHandlers;

public class UpdateIssueRelationContextCommandHandler(DAOContext context, IMapper mapper)
        : UpdateCommandHandler<UpdateIssueRelationContextCommand, Domain.Entities.HelpDesk.IssueRelationContext>(context, mapper) {

    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueRelationContext> GetCRUDDAORepository() {
        return _context.IssueRelationContextRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateIssueRelationContextCommand request, CancellationToken cancellationToken) {

        // Check if ticket relation is system ticket relation type
        var ticketRelation = _context.IssueRelationContextRepository.GetAllAsync(request.Name, (int)request.RelationType).Result.Data.FirstOrDefault();
        // The system check comes first. Example: renaming an entry to the name of a system entry
        // of the same type returns UnprocessableEntity, not Conflict. This also applies when the
        // found entry is the request's own system entry.
        if(ticketRelation != null && ticketRelation.UserDefined == false)
            return new CommandResult {
                CommandStatus = ResultStatus.UnprocessableEntity
            }.AddErrorMessage("", "System ticket relation context can not be updated!");

        // Check if ticket relation exists
        if(ticketRelation != null && ticketRelation.Id != request.Id)
            return new CommandResult {
                CommandStatus = ResultStatus.Conflict
            }.AddErrorMessage("", $"Ticket relation named {request.Name} already exists in this context!");

        // Passed all validations -> Update ticket relation
        return await base.Handle(request, cancellationToken);
    }
}
