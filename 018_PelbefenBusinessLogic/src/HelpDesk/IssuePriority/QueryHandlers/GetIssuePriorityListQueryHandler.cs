/*
 * Returns issue priorities as full DTOs mapped by AutoMapper, each with NameTranslated set to the
 * name in the user's language. An issue category in the query narrows the list to that category
 * first. An absent category, or one with no rows, falls back to the unfiltered GetAllAsync call on
 * the same request, so callers never see an empty result just because a category has none.
 */
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssuePriority;
using Pelbefen.Web.DTO.HelpDesk.IssuePriority.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssuePriority.QueryHandlers;

public class GetIssuePriorityListQueryHandler(DAOContext context, IMapper mapper) : GetListQueryHandler<GetIssuePriorityListQuery, Domain.Entities.HelpDesk.IssuePriority>(context, mapper), IRequestHandler<GetIssuePriorityListQuery, ICommandResult> {

    protected override IReadDAORepository<Domain.Entities.HelpDesk.IssuePriority> GetReadDAORepository() {
        return _context.IssuePriorityRepository;
    }

    public override async Task<ICommandResult> Handle(GetIssuePriorityListQuery request, CancellationToken cancellationToken) {
        // Include ticket priority name entries
        request.AddWith("Name.Entries");

        // This stays null when no category is given; the check below treats null and an empty
        // result the same way.
        DataAccessResult<Domain.Entities.HelpDesk.IssuePriority> dataAccessResult = null;
        if(request.IssueCategoryId.HasValue)
            dataAccessResult = await _context.IssuePriorityRepository.GetAllByCategory(request.IssueCategoryId.Value, request);

        if(dataAccessResult is null || dataAccessResult.Data.Count == 0)
            dataAccessResult = await GetReadDAORepository().GetAllAsync(request);

        return new CommandResult(dataAccessResult.Convert(x => {
            // AutoMapper fills the DTO from the entity. NameTranslated is set afterwards from the
            // loaded name entries, and stays null when the priority has no Name.
            var ticketPriority = mapper.Map<IssuePriorityDto>(x);
            ticketPriority.NameTranslated = x.Name?.GetText(_context.UserLanguage);
            return ticketPriority;
        }));
    }
}
