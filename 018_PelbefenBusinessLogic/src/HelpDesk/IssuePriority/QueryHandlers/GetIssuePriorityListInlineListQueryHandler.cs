/*
 * Returns issue priorities as a compact list of id, name in the user's language, and weight. When
 * the query carries an issue category, that category's priorities are fetched first. If there is
 * no category, or the category yields no rows, the general GetAllAsync query with the same request
 * is used instead.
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

public class GetIssuePriorityListInlineListQueryHandler(DAOContext context, IMapper mapper) : GetListQueryHandler<GetIssuePriorityListInlineListQuery, Domain.Entities.HelpDesk.IssuePriority>(context, mapper), IRequestHandler<GetIssuePriorityListInlineListQuery, ICommandResult> {

    protected override IReadDAORepository<Domain.Entities.HelpDesk.IssuePriority> GetReadDAORepository() {
        return _context.IssuePriorityRepository;
    }

    public override async Task<ICommandResult> Handle(GetIssuePriorityListInlineListQuery request, CancellationToken cancellationToken) {
        // Include ticket priority name entries
        request.AddWith("Name.Entries");

        DataAccessResult<Domain.Entities.HelpDesk.IssuePriority> dataAccessResult = null;
        if(request.IssueCategoryId.HasValue)
            dataAccessResult = await _context.IssuePriorityRepository.GetAllByCategory(request.IssueCategoryId.Value, request);

        // Example: a category with no priorities gives Data.Count == 0, so the request is rerun
        // without the category filter rather than returning an empty list.
        if(dataAccessResult is null || dataAccessResult.Data.Count == 0)
            dataAccessResult = await GetReadDAORepository().GetAllAsync(request);

        return new CommandResult(dataAccessResult.Convert(x => new IssuePriorityListDto {
            Id = x.Id,
            Name = x.Name?.GetText(_context.UserLanguage),
            Weight = x.Weight
        }));
    }

}
