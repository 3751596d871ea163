/*
 * Removes an issue relation context unless it is a system entry, meaning one whose UserDefined
 * flag is false. User-defined entries, and ids that match no record, are passed on to the shared
 * delete handler, which carries out the removal.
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

public class RemoveIssueRelationContextCommandHandler(DAOContext context, IMapper mapper)
        : DeleteCommandHandler<RemoveIssueRelationContextCommand, Domain.Entities.HelpDesk.IssueRelationContext>(context, mapper) {

    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueRelationContext> GetCRUDDAORepository() {
        return _context.IssueRelationContextRepository;
    }

    public override async Task<ICommandResult> Handle(RemoveIssueRelationContextCommand request, CancellationToken cancellationToken) {
        //Check if ticket relation is a system ticket relation
        var ticketRelation = _context.IssueRelationContextRepository.GetAsync(request.Id).Result.Data.FirstOrDefault();
        // Only an explicit false blocks removal, and the caller then receives UnprocessableEntity
        // instead of a deletion.
        if(ticketRelation != null && ticketRelation.UserDefined == false)
            return new CommandResult {
                CommandStatus = ResultStatus.UnprocessableEntity
            }.AddErrorMessage("", "System issue relation context can not be removed!");

        // Passed all validations -> Remove ticket relation
        return await base.Handle(request, cancellationToken);
    }
}
