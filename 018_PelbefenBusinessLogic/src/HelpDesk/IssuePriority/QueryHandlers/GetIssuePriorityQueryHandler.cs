/*
 * Fetches one issue priority by id, together with its name entries. It returns the priority as a
 * DTO whose NameTranslated holds the name in the user's language.
 */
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
using Pelbefen.Web.DTO.HelpDesk.IssuePriority;
using Pelbefen.Web.DTO.HelpDesk.IssuePriority.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssuePriority.QueryHandlers;

public class GetIssuePriorityQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetIssuePriorityQuery, Domain.Entities.HelpDesk.IssuePriority>(context, mapper) {

    protected override IReadDAORepository<Domain.Entities.HelpDesk.IssuePriority> GetReadDAORepository() {
        return _context.IssuePriorityRepository;
    }

    public override async Task<ICommandResult> Handle(GetIssuePriorityQuery request, CancellationToken cancellationToken) {
        // Include ticket priority name entries
        request.AddWith("Name.Entries");

        // The repository result is converted item by item with the same mapping the list handler
        // uses, so a single priority and a list entry carry the same fields.
        return new CommandResult((await GetReadDAORepository().GetAsync(request.Id, request)).Convert(x => {
            var ticketPriority = mapper.Map<IssuePriorityDto>(x);
            // A missing Name gives a null NameTranslated rather than an exception.
            ticketPriority.NameTranslated = x.Name?.GetText(_context.UserLanguage);
            return ticketPriority;
        }));
    }
}
