/*
 * Removes database connections through the shared delete handler, which deletes them from the
 * database connection repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.DatabaseConnection.Commands;

namespace Pelbefen.BusinessLogic.Settings.DatabaseConnection.Commands;

public class RemoveDatabaseConnectionCommandHandler(DAOContext context, IMapper mapper) : DeleteCommandHandler<RemoveDatabaseConnectionCommand, Domain.Entities.DataSources.DatabaseConnection>(context, mapper)
{
    /// <summary>
    /// The base delete logic looks up the entity and removes it from this repository.
    /// </summary>
    protected override ICRUDDAORepository<Domain.Entities.DataSources.DatabaseConnection> GetCRUDDAORepository()
    {
        return _context.DatabaseConnectionRepository;
    }
}
