/*
 * Serves a single database connection query by pointing the shared get-query handler at the
 * database connection repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Settings.DatabaseConnection.Queries;

namespace Pelbefen.BusinessLogic.Settings.DatabaseConnection.QueryHandlers;

public class GetDatabaseConnectionQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetDatabaseConnectionQuery, Domain.Entities.DataSources.DatabaseConnection>(context, mapper)
{
    protected override IReadDAORepository<Domain.Entities.DataSources.DatabaseConnection> GetReadDAORepository()
    {
        return _context.DatabaseConnectionRepository;
    }
}
