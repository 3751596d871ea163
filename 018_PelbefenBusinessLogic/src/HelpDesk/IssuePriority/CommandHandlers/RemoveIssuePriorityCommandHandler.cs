/*
 * Deletes an issue priority by handing the request to the shared delete handler, which is given
 * only the priority repository. No checks of its own run before removal.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssuePriority.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssuePriority.CommandHandlers;

public class RemoveIssuePriorityCommandHandler(DAOContext context, IMapper mapper) : DeleteCommandHandler<RemoveIssuePriorityCommand, Domain.Entities.HelpDesk.IssuePriority>(context, mapper) {

    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssuePriority> GetCRUDDAORepository() {
        return _context.IssuePriorityRepository;
    }
}
