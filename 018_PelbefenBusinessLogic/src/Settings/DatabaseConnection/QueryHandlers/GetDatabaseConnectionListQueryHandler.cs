/*
 * Returns all database connections the current user may access. The handler fetches the user's
 * data-access levels from UserConditionalGroupService and passes only those levels to the
 * repository's GetAllAsync.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.DatabaseConnection.Queries;

namespace Pelbefen.BusinessLogic.Settings.DatabaseConnection.QueryHandlers;

public class GetDatabaseConnectionListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService) : GetListQueryHandler<GetDatabaseConnectionListQuery, Domain.Entities.DataSources.DatabaseConnection>(context, mapper)
{
    private readonly UserConditionalGroupService conditionalGroupService = conditionalGroupService;

    protected override IReadDAORepository<Domain.Entities.DataSources.DatabaseConnection> GetReadDAORepository()
    {
        return _context.DatabaseConnectionRepository;
    }
    

    public override async Task<ICommandResult> Handle(GetDatabaseConnectionListQuery request, CancellationToken cancellationToken)
    {
        // The access levels are loaded first because the repository needs them to filter the rows.
        var levels = await conditionalGroupService.GetDatabaseConnectionDataAccessLevel();
        // Unlike the inline list handler, only the levels are passed here, not the request.
        var result = await _context.DatabaseConnectionRepository.GetAllAsync(levels);

        return new CommandResult(result);
    }
}
