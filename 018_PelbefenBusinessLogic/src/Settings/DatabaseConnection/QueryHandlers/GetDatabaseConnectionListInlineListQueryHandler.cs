/*
 * Returns database connections in list form, limited to what the current user may access. The
 * handler first gets the user's data-access levels for database connections from
 * UserConditionalGroupService. It then passes those levels together with the request to the
 * repository's list method.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.DatabaseConnection.Queries;

namespace Pelbefen.BusinessLogic.Settings.DatabaseConnection.QueryHandlers;

public class GetDatabaseConnectionListInlineListQueryHandler(DAOContext context,UserConditionalGroupService conditionalGroupService, IMapper mapper) : GetListQueryHandler<GetDatabaseConnectionListInlineListQuery, Domain.Entities.DataSources.DatabaseConnection>(context, mapper)
{
    private readonly UserConditionalGroupService conditionalGroupService = conditionalGroupService;

    protected override IReadDAORepository<Domain.Entities.DataSources.DatabaseConnection> GetReadDAORepository()
    {
        return _context.DatabaseConnectionRepository;
    }
    

    public override async Task<ICommandResult> Handle(GetDatabaseConnectionListInlineListQuery request, CancellationToken cancellationToken)
    {
        // The levels are fetched for each request, so the filter always reflects the groups the
        // current user belongs to.
        var levels = await conditionalGroupService.GetDatabaseConnectionDataAccessLevel();
        // GetAllForListAsync receives the request as well as the levels, so the query's own
        // options can shape the list.
        var result = await _context.DatabaseConnectionRepository.GetAllForListAsync(request, levels);

        return new CommandResult(result);
    }
}
