/*
 * Creates database connections by passing the command's DatabaseConnection object directly to the
 * repository's AddAsync, skipping the base class's mapping step.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.DatabaseConnection.Commands;

namespace Pelbefen.BusinessLogic.Settings.DatabaseConnection.Commands;

public class CreateDatabaseConnectionCommandHandler(DAOContext context, IMapper mapper) : CreateCommandHandler<CreateDatabaseConnectionCommand, Domain.Entities.DataSources.DatabaseConnection>(context, mapper)
{
    protected override ICRUDDAORepository<Domain.Entities.DataSources.DatabaseConnection> GetCRUDDAORepository()
    {
        return _context.DatabaseConnectionRepository;
    }

    /// <summary>
    /// Hands the request's entity to the repository unchanged and wraps the repository's return
    /// value in a CommandResult.
    /// </summary>
    public override async Task<ICommandResult> Handle(CreateDatabaseConnectionCommand request, CancellationToken cancellationToken)
    {
        return new CommandResult(await _context.DatabaseConnectionRepository.AddAsync(request.DatabaseConnection));
    }
}
